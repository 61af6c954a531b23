/*
 * On enable, puts the user's gold, silver or bronze like count, chosen by LikeType, into the
 * label; the label is left unchanged while user data is absent.
 */
using UnityEngine;

public class LikeParamUpdater : MonoBehaviour 
{
    public LikeParamType LikeType;
    public UILabel Label;

    public void OnEnable()
    {
        if (User.data == null)
            return;

        switch (LikeType)
        {
            case LikeParamType.Gold:
                Label.text = User.data.glike.ToString();
                break;
            case LikeParamType.Silver:
                Label.text = User.data.slike.ToString();
                break;
            case LikeParamType.Bronze:
                Label.text = User.data.blike.ToString();
                break;
        }
    }

    /// <summary>
    /// Selects which like counter of User.data the label shows.
    /// </summary>
    public enum LikeParamType
    {
        Gold,
        Silver,
        Bronze
    }
}
