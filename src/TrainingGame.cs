/*
 * Tile for one practice game. SetGame localizes the name and shows a reward line only for a
 * nonzero award. It uses the game name as the icon sprite, which OnClick reads back as the game
 * id, and it greys the border when the game is locked. Clicking a locked tile shows a popup;
 * otherwise the game starts if it is available, or the purchase window opens.
 */
using UnityEngine;

public class TrainingGame : MonoBehaviour 
{

    public UILabel GameName;
    public UISprite Icon;
    public UILabel Status;
    public UISprite Border;

    bool access = false;

    public void SetGame(string name, int award, bool access)
    {
        GameName.text = Localization.Get(name + "_Name");
        Icon.spriteName = name;
        Status.SetActive(award != 0);
        if (award != 0)
            Status.text = Localization.Get("Reward") + "  [D] " + award;
		if (access) {
			Border.color = Color.white;
		} else {
			Border.color = Color.gray;
		}
		this.access = access;
    }
	public void OnClick(){
		if (!access)
		{
			PopupWindow.OpenLocolize(string.Empty, "lng_play_last_traing");
			return;
		}
		if(GamesSystem.IsGameAvailable(Icon.spriteName))
		{
				GameScreen.StartGame(Icon.spriteName, GameType.Practice);
		}
		else
		{
			PurchaseGameWindow.Open(Icon.spriteName, GameType.Practice);
		}
	}
}
