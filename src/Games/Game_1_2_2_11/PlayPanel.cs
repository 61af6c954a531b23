/*
 * Panel with the answer buttons, the result thumbs and the open and close animation groups;
 * presses reach PlayState through ChooseItemEvent, and the end of the close animation arrives
 * through CloseSequenceFinishEvent.
 */
using System;
using UnityEngine;

namespace Games.Game_1_2_2_11
{
    public class PlayPanel : GamePanel
    {
        [SerializeField] private AnimationSequenceGroup _openSequence;
        [SerializeField] private AnimationSequenceGroup _closeSequence;
        [SerializeField] private UIWidget _successThumb;
        [SerializeField] private UIWidget _failedThumb;
        /// <summary>
        /// Indexed like the board's arrows; PlayState shows only the first ItemsCount of them.
        /// </summary>
        [SerializeField] private UIItem[] _buttons;
        
        public event Action<UIItem> ChooseItemEvent;
        public event Action CloseSequenceFinishEvent;
        
        public UIItem[] Buttons { get { return _buttons; } }

        protected void OnDisable()
        {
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
        /// Passes the pressed item to ChooseItemEvent; with no subscriber the press is dropped.
        /// </summary>
        public void ChooseItemExecute(UIItem item)
        {   
            if (ChooseItemEvent != null)
            {
                ChooseItemEvent(item);
            }
        }

        /// <summary>
        /// Signals the end of the close animation, which PlayState uses to change state.
        /// </summary>
        public void CloseSequenceFinishExecute()
        {   
            if (CloseSequenceFinishEvent != null)
            {
                CloseSequenceFinishEvent();
            }
        }

        public void OpenSequenceFinishExecute()
        {
        }
    }
}
