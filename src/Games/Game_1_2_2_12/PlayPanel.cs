/*
 * Play panel holding the open and close animation groups, result thumbs, a background and two
 * colour lists; the end of the close animation is forwarded through CloseSequenceFinishEvent.
 */
using System;
using UnityEngine;

namespace Games.Game_1_2_2_12
{
    public class PlayPanel : GamePanel
    {
        public event Action CloseSequenceFinishEvent;
        
        [SerializeField] private AnimationSequenceGroup _openSequence;
        [SerializeField] private AnimationSequenceGroup _closeSequence;
        [SerializeField] private UIWidget _successThumb;
        [SerializeField] private UIWidget _failedThumb;
        [SerializeField] private Transform _background;
        /// <summary>
        /// Exposed through PrimaryColors and SecondaryColors; nothing here ties the lengths of the
        /// two arrays together.
        /// </summary>
        [SerializeField] private Color[] _primaryColors;
        [SerializeField] private Color[] _secondaryColors;

        public Color[] PrimaryColors { get { return _primaryColors; } }
        public Color[] SecondaryColors { get { return _secondaryColors; } }

        /// <summary>
        /// Toggles this panel's own background object.
        /// </summary>
        public void ShowBackground(bool show)
        {
            _background.gameObject.SetActive(show);
        }
        
        /// <summary>
        /// Exactly one of the two thumbs is visible after this call.
        /// </summary>
        public void ShowThumb(bool isSuccess)
        {
            _successThumb.SetActive(isSuccess);
            _failedThumb.SetActive(!isSuccess);
        }
        
        public void HideThumbs()
        {
            _successThumb.SetActive(false);
            _failedThumb.SetActive(false);
        }

        public void PlayOpenSequence()
        {
            _openSequence.Play();
        }

        public void PlayCloseSequence()
        {
            _closeSequence.Play();
        }
        
        /// <summary>
        /// With no subscriber the call does nothing.
        /// </summary>
        public void CloseSequenceFinishExecute()
        {
            if (CloseSequenceFinishEvent != null)
            {
                CloseSequenceFinishEvent();
            }
        }
    }
}
