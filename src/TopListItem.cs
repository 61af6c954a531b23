/*
 * Holds one row's labels: the user name and the gold, silver and bronze like counts.
 */
using UnityEngine;

public class TopListItem : MonoBehaviour 
{
    public UILabel UserName;
    public UILabel GoldLikes;
    public UILabel SilverLikes;
    public UILabel BronzeLikes;
}
