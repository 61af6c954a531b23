/*
 * League entry button that gives access only when the user's total average PQ lies in [MinPm,
 * MaxPm). Access is worked out on enable. A click needs internet and then opens the tournament
 * screen or an access popup.
 */
using UnityEngine;
using Game.Remote;

public class LeagueButton : MonoBehaviour
{
    public float MinPm;
    public float MaxPm;
	public UISprite Border;
	public Color DeactivateColor = Color.gray;

	private bool hasAccess = false;

    public void OnEnable()
    {
		float pq = GamesSystem.GetTotalAveragePQ();
        hasAccess = pq >= MinPm && pq < MaxPm;
		Border.color = (hasAccess ? Color.white : DeactivateColor);
    }

    public void OnClick()
    {
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			PopupWindow.OpenLocolize("Sorry", "lng_no_internet");
			return;
		}
		
		if (hasAccess)
		{
			UI.ShowScreen("TournamentScreen");
		}
		else
		{
			PopupWindow.OpenLocolize("Sorry", "lng_league_access");
		}
    }
}
