/*
 * Exposes the player's avatar and unlocks as static properties that read and write the Character
 * section of DB.GameProgress, plus a locally saved emotion state. Setters save only on a real
 * change, and each save restarts GameProgress's three-second timer that ends in a server upload.
 * DB.Init must therefore have run, and the table must be loaded, before any member here is
 * touched.
 */
using Game;

namespace Game.Characters
{
    public static class UserCharacter
    {
        public static int                 CharacterChangeCounter;
        public static ParamSystem.IntSaveParam         EmotionState = new ParamSystem.IntSaveParam("usercharacteremotion", (int)CharacterAnimation.Think);
        public static ParamSystem.DateTimeSaveParam EmotionBoostDate = new ParamSystem.DateTimeSaveParam("usercharacteremotionboost", System.DateTime.Now);

        public static event System.Action OnChangeEmotion;

        public static string Head
        {
            get {
                return DB.GameProgress.Model.Character.Head;
            }
            set {
                // Comparing first avoids a save, and the delayed upload it schedules, when the
                // same part is assigned again. The Tors, Legs and IsMan setters follow the same
                // rule.
                if (DB.GameProgress.Model.Character.Head != value)
                {
                    DB.GameProgress.Model.Character.Head = value;
                    DB.GameProgress.Save();
                }
            }
        }

        public static string Tors
        {
            get {
                return DB.GameProgress.Model.Character.Tors;
            }
            set {
                if (DB.GameProgress.Model.Character.Tors != value)
                {
                    DB.GameProgress.Model.Character.Tors = value;
                    DB.GameProgress.Save();
                }
            }
        }

        public static string Legs
        {
            get {
                return DB.GameProgress.Model.Character.Legs;
            }
            set {
                if (DB.GameProgress.Model.Character.Legs != value)
                {
                    DB.GameProgress.Model.Character.Legs = value;
                    DB.GameProgress.Save();
                }
            }
        }

        public static bool IsMan
        {
            get
            {
                return DB.GameProgress.Model.Character.IsMan;
            }
            set
            {
                if (DB.GameProgress.Model.Character.IsMan != value)
                {
                    DB.GameProgress.Model.Character.IsMan = value;
                    DB.GameProgress.Save();
                }
            }
        }

        /// <summary>
        /// A null list, as in a fresh CharacterModel, means nothing is unlocked.
        /// </summary>
        public static bool IsAccess(string name)
        {
            if (DB.GameProgress.Model.Character.Access == null)
                return false;

            return DB.GameProgress.Model.Character.Access.Contains(name);
        }
        /// <summary>
        /// Creates the list on the first grant. A name already present changes nothing, so the save
        /// and CharacterEmotionUp happen once per name.
        /// </summary>
        public static void GrantAccess(string name)
        {
            if (DB.GameProgress.Model.Character.Access == null)
                DB.GameProgress.Model.Character.Access = new System.Collections.Generic.List<string>();

            if (!DB.GameProgress.Model.Character.Access.Contains(name))
            {
                DB.GameProgress.Model.Character.Access.Add(name);
                DB.GameProgress.Save();


                BodyData.CharacterEmotionUp();
            }
        }

        public static CharacterAnimation Emotion
        {
            get { return (CharacterAnimation)EmotionState.value; }
            // Stored as an int in its own save param, unlike the avatar fields that live in
            // GameProgress. OnChangeEmotion fires on every assignment, even when the value is
            // unchanged.
            set { 
                EmotionState.value = (int)value;

                if (OnChangeEmotion != null)
                    OnChangeEmotion(); 
            }
        }
    }
}
