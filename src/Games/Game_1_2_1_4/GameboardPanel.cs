/*
 * Holds the gameboard items, their spacing and one audio source per note index, all assigned in
 * the scene. It plays single notes or timed sequences of notes. It forwards item clicks to
 * whichever state has subscribed.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using DorveViaCommon;

namespace Games.Game_1_2_1_4
{
    public class GameboardPanel : GamePanel
    {
        [SerializeField] Vector2 _itemsOffset;
        public Vector2 ItemsOffset { get { return _itemsOffset; } }
        [SerializeField] UIItem[] _items;
        public UIItem[] Items { get { return _items; } }
        [SerializeField] AudioSource[] _audioSources;
        public AudioSource[] AudioSources { get { return _audioSources; } }

        [SerializeField] AnimationSequence _sequence;

        /// <summary>
        /// This is the gap between note starts in PlayNotes. With 0.5 and ids [2, 0, 1], sources 2,
        /// 0 and 1 start at 0, 0.5 and 1.0 seconds.
        /// </summary>
        [SerializeField] float _playNotesDelay = .5f;

        public event Action<UIItem> ItemClickEvent;

        protected void OnDisable()
        {
        }

        public void PlayNote(int id)
        {
            // The id indexes AudioSources directly, so note indices and item Ids must be below the
            // array length.
            AudioSources[id].Play();

            _sequence.Play();
        }

        public void PlayNotes(List<int> ids)
        {
            for (int i = 0; i < ids.Count; i++)
            {
                var id = ids[i];
                // Each delayed call gets its own copy of the id, so every callback plays the note
                // chosen for its turn.
                LeanTween.delayedCall(_playNotesDelay * i, () =>
                {
                    AudioSources[id].Play();
                });
            }

            // The sequence animation starts once, when scheduling begins, not once per note.
            _sequence.Play();
        }

        public void ItemClickExecute(UIItem item)
        {
            if (ItemClickEvent != null)
            {
                ItemClickEvent(item);
            }
        }

        public void OpenSequenceFinishExecute()
        {
        }
    }
}
