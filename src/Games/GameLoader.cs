/*
 * Creates a game from a prefab in Resources under Games and parents it to this loader. It then
 * loads the game's text config from Resources under Configs, initialises the game with it and
 * starts it. A parse failure shows up in IsError and ErrorText, and the completion callback runs
 * after success or after such a failure. The coroutine has no yield return, so it finishes within
 * the StartCoroutine call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Games
{
    public class GameLoader : MonoBehaviour
    {
        private Dictionary<Type, Game> _cachedGames = new Dictionary<Type, Game>();

        public bool IsLoading { get; private set; }
        public bool IsError { get; private set; }
        public string ErrorText { get; private set; }

        protected void Awake()
        {
            // Includes inactive children and deactivates each one; a second game of the same type
            // makes Dictionary.Add throw.
            var games = gameObject.GetComponentsInChildren<Game>(true);
            foreach (var game in games)
            {
                _cachedGames.Add(game.GetType(), game);
                game.gameObject.SetActive(false);
            }
        }

        public void StartGame(string gameName, GameType gameType, Action completeCallback = null)
        {
            Debug.Log("StartGame: " + gameName + " as " + gameType);

            var prefab = Resources.Load<Game>("Games/" + gameName);

            // A missing prefab returns before the callback, so nothing waiting on it is notified.
            if (prefab == null)
            {
                Debug.LogErrorFormat("Cant load game: {0}", gameName);
                return;
            }

            var game = GameObject.Instantiate(prefab);
            // worldPositionStays false keeps the prefab's local layout under this parent.
            game.transform.SetParent(transform, false);

            game.GameType = gameType;

            StartCoroutine(StartGameAsync(game, completeCallback));
        }

        private IEnumerator StartGameAsync(Game game, Action completeCallback)
        {
            TextAsset asset = Resources.Load<TextAsset>("Configs/" + game.GameName);
            if (asset == null)
            {
                Debug.LogErrorFormat("Cant load game config, Type: {0}, ResourceName: {1}", game.GetType(), "Configs/" + game.GameName);
                // On a missing config the callback is not called and IsError keeps its last value.
                yield break;
            }
            
            IsError = false;
            ErrorText = null;
            try
            {
                game.Init(asset.text);
            }
            catch (Exception ex)
            {
                // Set for this load only; the next load clears them again.
                IsError = true;
                ErrorText = "Invalid config format: " + ex.Message;
                Debug.LogException(ex);

                if (completeCallback != null)
                    completeCallback();
                
                yield break;
            }

            game.StartGame();

            if (completeCallback != null)
                completeCallback();
        }
    }
}
