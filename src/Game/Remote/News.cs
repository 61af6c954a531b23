using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Remote
{
    /// <summary>
    /// One news item; local items have negative ids. Completion is kept in PlayerPrefs under
    /// "news_" + id, which Engine checks before adding the local items.
    /// </summary>
    [Serializable]
    public class News
    {
        public int id;
        public string caption;
        public string text;
        public NewsEvent @event;
        /// <summary>The URL or the game name the event opens.</summary>
        public string param;

        public bool IsComplete
        {
            get { return PlayerPrefs.HasKey("news_" + id); }
        }

        public void Complete()
        {
            PlayerPrefs.SetInt("news_" + id, 1);
            PlayerPrefs.Save();
        }
    }

    [Serializable]
    public class NewsList
    {
        public List<News> News = new List<News>();
    }
}
