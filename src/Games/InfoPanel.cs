/*
 * Drives the in-game info panel: timer, score, level number, a level progress bar tinted per game
 * kind, and game sounds. A sound helper plays at once when its delay is zero or less; otherwise
 * LeanTween schedules it. UpdateProgress animates the bar with LeanTween tweens on the bar's game
 * object and cancels earlier ones first. OnDisable cancels them as well.
 */
using System;
using DarkTonic.MasterAudio;
using UnityEngine;

namespace Games {
	public class InfoPanel : GamePanel {
        [SerializeField]
        UILabel       _timer;
        [SerializeField]
        UILabel       _score;
		[SerializeField]
		UILabel       _level;
		[SerializeField]
		UIProgressBar _levelProgress;
        [SerializeField]
        UILabel      _descriptionLabel;
		[SerializeField]
		Color[]      _kindColors;
        [Header("Sounds")]
        [SerializeField]
        [SoundGroupAttribute]
        string _winSound;
        [SerializeField]
        [SoundGroupAttribute]
        string _loseSound;
        [SerializeField]
        [SoundGroupAttribute]
        string _clickSound;
        [SerializeField]
        [SoundGroupAttribute]
        string _clickSound_2;
        [SerializeField]
        [SoundGroupAttribute]
        string _clickSound_3;
        [SerializeField]
        [SoundGroupAttribute]
        string _clickOutSound;

        public event Action CloseEvent;

		/// <summary>
		/// Stops bar tweens that are still running, so they don't keep writing value or alpha while
		/// the panel is off.
		/// </summary>
		protected void OnDisable() {
			if (_levelProgress != null) {
				LeanTween.cancel(_levelProgress.gameObject);
			}
		}

        public void PlayCompleteSound(bool isValid, float delay = 0.75f) {
            if (isValid) {
                PlayWinSound(delay);
            }
            else {
                PlayLoseSound(delay);
            }
        }

        public void PlayWinSound(float delay = 0.75f) {
            if (delay <= 0f) {
                MasterAudio.PlaySound(_winSound);
            }
            else {
                LeanTween.delayedCall(delay, () => MasterAudio.PlaySound(_winSound));
            }
        }

        public void PlayLoseSound(float delay = 0.75f) {
            if (delay <= 0f) {
                MasterAudio.PlaySound(_loseSound);
            }
            else {
                LeanTween.delayedCall(delay, () => MasterAudio.PlaySound(_loseSound));
            }
        }

        public void PlayClickSound(bool clickSound = true) {
            if(clickSound)
                MasterAudio.PlaySound(_clickSound);
            else
                MasterAudio.PlaySound(_clickOutSound);
        }

	    /// <summary>
	    /// Id 0 picks the first click sound and id 1 the second; any other id, negatives included,
	    /// plays the third.
	    /// </summary>
	    public void PlayClickSound(int id)
	    {
	        if (id == 0)
	            MasterAudio.PlaySound(_clickSound);
            else if (id == 1)
                MasterAudio.PlaySound(_clickSound_2);
            else
                MasterAudio.PlaySound(_clickSound_3);
        }
        public void UpdateDescription(string key) {
            _descriptionLabel.text = Localization.Get(key);
        }

        public void UpdateTimer(int timer) {
			// Pads minutes and seconds to two digits: 125 gives "02:05". Minutes use C# division,
			// which truncates toward zero, so -65 gives "-01:05" and -30 gives "00:30".
			_timer.text = string.Format("{0:00}:{1:00}", timer / 60, Math.Abs(timer) % 60);
        }

        public void UpdateScore(int score) {
            _score.text = score.ToString();
        }

		public void UpdateProgressColor(GameKind kind) {
			// Colors are indexed by the kind's integer value, so the array needs an entry for each
			// kind passed in.
			_levelProgress.foregroundWidget.color = _kindColors[(int)kind];
		}

		public void UpdateProgress(Game game) {
            
			if (_levelProgress == null) return;

            // updating level number
			_level.text = game.Level.ToString();
			// updating level progress bar
			LeanTween.cancel(_levelProgress.gameObject, true);
			// This is the fraction of the stage's passing target reached: progress 3 of 5 gives
			// 0.6.
			var newValue = game.Progress/(float)game.SharedStageConfig.Passing;
			// After a success without level-up, the bar tweens to the new fraction. After a
			// level-up it fills to 1, fades out, then resets to empty and opaque; newValue is not
			// used in that case.
			if (game.IsLastStageSuccess) {
				if (!game.IsLastLevelUp) {
					LeanTween.value(_levelProgress.gameObject, _levelProgress.value, newValue, 0.2f)
						.setOnUpdate(v => { _levelProgress.value = v; });

					// The bar takes newValue at once. The tween started above then overwrites it
					// each frame, moving from the old value to newValue.
					_levelProgress.value = newValue;
				}
				else {
					LeanTween.value(_levelProgress.gameObject, _levelProgress.value, 1, 0.2f)
						.setOnUpdate(v => { _levelProgress.value = v; })
						.setOnComplete(() => {
							LeanTween.value(_levelProgress.gameObject, _levelProgress.alpha, 0.0f, 0.2f)
								.setOnUpdate(v => { _levelProgress.alpha = v; })
                                .setOnComplete(()=> {
									_levelProgress.alpha = 1.0f;
									_levelProgress.value = 0;
                                });
						});
				}
			}
			else if (!game.IsLastLevelFakeDown) {
				// A failed stage without a level-down only tweens toward the new fraction. A
				// level-down shows the bar full, fades it in from transparent, then tweens it down
				// to the new fraction.
				if (!game.IsLastLevelDown) {
					LeanTween.value(_levelProgress.gameObject, _levelProgress.value, newValue, 0.2f)
						.setOnUpdate(v => { _levelProgress.value = v; });
				}
				else {
					_levelProgress.value = 1.0f;
					
                    LeanTween.value(_levelProgress.gameObject, 0.0f, 1.0f, 0.2f)
                        .setOnUpdate(v => { _levelProgress.alpha = v; })
                        .setOnComplete(()=>{
                            LeanTween.value(_levelProgress.gameObject, _levelProgress.value, newValue, 0.2f)
                                .setOnUpdate(v => { _levelProgress.value = v; });
                        });
				}
			}
			else {
				// A fake level-down resets the bar to empty and opaque with no animation.
				_levelProgress.value = 0;
				_levelProgress.alpha = 1.0f;
			}
		}

        public void CloseExecute() {
            if (CloseEvent != null) CloseEvent();
        }
	}
}
