/*
 * A pager of three league leaderboards. On enable it fills each league's rows from the user data,
 * or with dashes when data is missing, then jumps without animation to the page for the user's
 * league.
 */
using UnityEngine;

using Game.Remote;

/// <summary>
/// Для UI_GamesTop
/// </summary>
public class UITopList : UIPageList {

	public TopListItem[] League1;
	public TopListItem[] League2;
	public TopListItem[] League3;

	protected override void OnEnable() {
		base.OnEnable ();

		if (User.data != null) {
			ApplyLeague(League1, User.data.top_league1);
			ApplyLeague(League2, User.data.top_league2);
			ApplyLeague(League3, User.data.top_league3);
		} else {
			ApplyLeague(League1, null);
			ApplyLeague(League2, null);
			ApplyLeague(League3, null);
		}

		// League is 1-based and pages are 0-based, so League 2 opens page 1; SetPage clamps
		// out-of-range values.
		SetPage (User.League - 1, false);
	}

	private void ApplyLeague(TopListItem[] league, UserData[] users) {


		for (int i=0; i<league.Length; i++) {
			// Rows beyond the number of returned users, or all rows when users is null, show
			// "---".
			if (users != null && i < users.Length) {
				league[i].UserName.text = users[i].name;
				league[i].GoldLikes.text = users[i].glike.ToShortNumberString();
				league[i].SilverLikes.text = users[i].slike.ToShortNumberString();
				league[i].BronzeLikes.text = users[i].blike.ToShortNumberString();
			} else {
				league[i].UserName.text = "---";
				league[i].GoldLikes.text = "---";
				league[i].SilverLikes.text = "---";
				league[i].BronzeLikes.text = "---";
			}
		}
	}

}
