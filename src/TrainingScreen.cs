/*
 * Sets up three training games from the user's saved values, with costs and the third argument
 * depending on TrainingGameStatus, e.g. status 1 gives game one 0, game two 50 and true, and game
 * three 100 and false.
 */
using UnityEngine;

public class TrainingScreen : BaseScreen {
    public TrainingGame[] Games;
	
	public override void Show() {
		base.Show();

        Games[0].SetGame(User.TrainingGameOne.value, User.TrainingGameStatus.value >=1 ? 0 : 10, true);
        Games[1].SetGame(User.TrainingGameTwo.value, User.TrainingGameStatus.value >= 2 ? 0 : 50, User.TrainingGameStatus.value >= 1);
        Games[2].SetGame(User.TrainingGameThree.value, User.TrainingGameStatus.value >= 3 ? 0 : 100, User.TrainingGameStatus.value >= 2);
    }
}
