/*
 * Tracks whether each tutorial has finished, in the saved progress model under keys of the form
 * "Tutorial_" plus the enum value. Records are created lazily on lookup. ShowIncrease counts
 * displays and finishes a tutorial once it has been shown MaxShow times, and CompleteTutorial
 * marks it done, saves progress and raises TutorialCompleteEvent.
 */
using System;
using UnityEngine;

public class TutorialSystem : MonoBehaviour
{
    #region statics

    public const int MaxShow = 3;

    private static TutorialSystem _instance;
    public static event Action<GameTutorial> TutorialCompleteEvent;

    private static TutorialSystem Instance
	{
		get {
			if (_instance == null)
            {
				_instance = FindObjectOfType<TutorialSystem>();
			}

			return _instance;
		}
	}

	#endregion

	protected void Awake() {
		_instance = this;
	}

	#region public

	public static TutorialModel GetTutorialModel(GameTutorial tutorial) {
		var key = "Tutorial_" + (int)tutorial;

		if(!DB.GameProgress.Model.Tutorials.ContainsKey(key)){
			DB.GameProgress.Model.Tutorials.Add(key, new TutorialModel());
		}

		return DB.GameProgress.Model.Tutorials[key];
	}

	public static bool IsCompleteTutorial(GameTutorial tutorial)
	{
		var key = "Tutorial_" + (int)tutorial;
	
		if(!DB.GameProgress.Model.Tutorials.ContainsKey(key)){
			return false;
		}

		return DB.GameProgress.Model.Tutorials[key].Complete;
	}


    /// <summary>
    /// The incremented count is saved only when it triggers completion, e.g. the third call makes
    /// Show 3 and completes. Later calls keep counting but do not complete the tutorial again.
    /// </summary>
    public static void ShowIncrease(GameTutorial tutorial)
    {
        var tutorialModel = GetTutorialModel(tutorial);
        tutorialModel.Show++;

        if (tutorialModel.Show>=MaxShow)
        {
            CompleteTutorial(tutorial);
        }
    }

    /// <summary>
    /// Returns true only the first time, so the save and the event happen once per tutorial.
    /// </summary>
    public static bool CompleteTutorial(GameTutorial tutorial)
    {
        var tutorialModel = GetTutorialModel(tutorial);
        if (!tutorialModel.Complete)
        {
            tutorialModel.Complete = true;
            Debug.Log("TUTORIAL: complete " + tutorial);

            DB.GameProgress.Save();

            if (TutorialCompleteEvent != null) TutorialCompleteEvent(tutorial);

            return true;
        }

        return false;
    }
    #endregion
}
