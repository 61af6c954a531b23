/*
 * Fills the end-of-game panel: game name, score, progress dial, share button kind and a list of
 * best results. Open plays the completion sound. Callers push each value through the Update
 * methods. The button handlers raise RestartGameEvent or BackClickEvent, open the Progress screen
 * for a game kind, or start sharing.
 */
using System;
using DarkTonic.MasterAudio;
using UnityEngine;

namespace Games {
    public class GameOverPanel : GamePanel {
        public event Action RestartGameEvent;
        public event Action BackClickEvent;

        [SerializeField]
        UILabel          _gameName;
        [SerializeField]
        UILabel          _score;
        [SerializeField]
        UIProgressRadial _progress;
        [SerializeField]
        UIGameKindSprite _shareButtonKind;
        [SerializeField]
        GameObject       _commonButtons;
        [SerializeField]
        UILabel[] _resultsDates;
        [SerializeField]
        UILabel[] _resultsScores;
        [SoundGroupAttribute]
        [SerializeField]
        string   _completeSound;

        public override void Open() {
            base.Open();

            MasterAudio.PlaySound(_completeSound);
        }

        public void UpdateKind(GameKind gameKind) {
			_progress.GameKind = gameKind;
            _shareButtonKind.GameKind = gameKind;
        }

        public void UpdateProgress(float averageIndex) {
            _progress.Value = averageIndex;
        }

		public void UpdateGameName(string gameName) {
			// The label text comes from the localization key made of the game name plus "_Name".
			_gameName.text = Localization.Get(gameName+"_Name");
		}

        public void UpdateButtonAccess(bool isShow) {
            _commonButtons.SetActive(isShow);
        }

        public void UpdateScore(int score) {
            _score.text = Localization.Get("Points") + ": " + score;
        }

        /// <summary>
        /// Every result label is hidden first, so rows from an earlier model don't stay on screen,
        /// and a null model leaves the list empty. Rows are filled only up to the number of date
        /// labels: five best scores with three labels show the first three. Score labels are read
        /// at the same index, so there must be at least as many score labels as date labels.
        /// </summary>
        public void UpdateResults(GameModel model) {
            foreach(var label in _resultsDates)
                label.gameObject.SetActive(false);
            foreach(var label in _resultsScores)
                label.gameObject.SetActive(false);
            
            if (model != null) {
                for (var i = 0; i < model.BestScores.Count; i++) {
                    if (i > _resultsDates.Length - 1) {
                        break;
                    }
                    var time = DateTimeExtension.FromUnixTimestamp(model.BestScores[i].Timestamp);
                    // Rows are numbered from 1, e.g. "1. " followed by the date from the Unix
                    // timestamp.
                    _resultsDates[i].text = (i + 1) + ". " + time.ToYYYYMMDD();
                    _resultsDates[i].gameObject.SetActive(true);
					
					_resultsScores[i].text = model.BestScores[i].Score.ToString();
                    _resultsScores[i].gameObject.SetActive(true);
                }
            }

        }

        public void ShowProgressScreenExecute(GameKind kind) {
            var progressScreen = UISystem.Instance.GetScreen("Progress") as ProgressScreen;
            if (progressScreen != null) {
                // The Progress page is the kind's integer value plus one, so kind 0 opens page 1.
                progressScreen.SetPage((int)kind+1);
                UI.ShowScreen(progressScreen);
            }
        }

        public void BackClickExecute() {
            if (BackClickEvent != null) BackClickEvent();
        }

        public void RestartGameExecute() {
            if (RestartGameEvent != null) RestartGameEvent();
        }

        public void ShareExecute() {
            ShareIntent.ShareGame();
        }
    }
}
