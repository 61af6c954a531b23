/*
 * Holds the label and the matching colour and name tables that the play state reads, and forwards
 * item picks to ChooseItemEvent subscribers.
 */
using System;
using UnityEngine;

namespace Games.Game_1_2_2_2
{
    public class GameboardPanel : GamePanel
    {
        [SerializeField]
        private UILabel _fontLabel;
        [SerializeField]
        private Color[] _colors;
        [SerializeField]
        private string[] _names;

        public event Action<UIItem> ChooseItemEvent;

        public Color[] Colors
        {
            get { return _colors; }
        }

        public string[] Names
        {
            get { return _names; }
        }

        /// <summary>
        /// Ink and text come from separate indices into the tables, so the word can name a
        /// different colour from the one it is drawn in.
        /// </summary>
        public void SetFontLabel(int fontColorId, int colorNameId)
        {
            _fontLabel.color = _colors[fontColorId];
            _fontLabel.text = _names[colorNameId];
        }

        public void ChooseItemExecute(UIItem item)
        {
            // With no subscribers, the null-conditional call does nothing.
            ChooseItemEvent?.Invoke(item);
        }

        public void OpenSequenceFinishExecute()
        {            
        }
    }
}
