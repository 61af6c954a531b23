/*
 * On click, marks the configured puzzle complete unless its model already reports that it is
 * complete.
 */
using UnityEngine;

public class UIPuzzleCompleteClick : MonoBehaviour
{
	#region Fields
	[SerializeField]
	private GamePuzzle _puzzle;
	#endregion

	#region Public methods
	public void OnClick()
	{
		var model = PuzzlesSystem.GetPuzzleModel(_puzzle);
		if (!model.Complete)
		{
			PuzzlesSystem.CompletePuzzle(_puzzle);
		}
	}
	#endregion
}
