namespace Game.Characters
{
    using System;
    using UnityEngine;

    /// <summary>
    /// The parts a character can wear and the character prefab (Resources "Characters/Character")
    /// from which the screens build full characters, busts and single parts.
    /// </summary>
    public static class BodyData
    {
        /// <summary>
        /// The first of each list is free for everyone.
        /// </summary>
        public static string[] Heads = { "head_01", "head_02", "head_03", "head_04", "head_05", "head_06", "head_07", "head_08", "head_09" };
        public static string[] Body = { "body_01", "body_02", "body_03", "body_04", "body_05", "body_06", "body_07", "body_08", "body_09" };

        /// <summary>
        /// Emotions from the saddest to the happiest; a step up moves one place to the right.
        /// </summary>
        private static readonly CharacterAnimation[] EmotionSteps =
        {
            CharacterAnimation.Verydepressed, CharacterAnimation.Depressed, CharacterAnimation.Stay,
            CharacterAnimation.Happy, CharacterAnimation.Exultancy
        };

        private static CharacterBody Prefab {
            get { return Resources.Load<CharacterBody>("Characters/Character"); }
        }

        public static CharacterBody AttachCharacter(GameObject root, bool isMan) {
            var body = NGUITools.AddChild(root, Prefab.gameObject).GetComponent<CharacterBody>();
            body.IsMan = isMan;
            return body;
        }

        /// <summary>
        /// A character without legs.
        /// </summary>
        public static CharacterBody AttachBust(GameObject root, bool isMan) {
            var body = AttachCharacter(root, isMan);
            UnityEngine.Object.DestroyImmediate(body.Legs.gameObject);
            body.Legs = null;
            return body;
        }

        public static BodyPart AttachBody(GameObject root, BodyType type, bool isMan) {
            var prefab = Prefab;
            var part = type == BodyType.Head ? prefab.Head : type == BodyType.Tors ? prefab.Tors : prefab.Legs;
            return NGUITools.AddChild(root, part.gameObject).GetComponent<BodyPart>();
        }

        /// <summary>
        /// The mood on a launch: unchanged on the same day or while a purchase's joy lasts, calm after
        /// a day away, sad after two or three, very sad after more.
        /// </summary>
        public static void StartCharacterAnimationState() {
            var days = User.DaysLastLaunch;
            if (days == 0 || UserCharacter.EmotionBoostDate.value > DateTime.Now)
                return;

            UserCharacter.Emotion = days == 1 ? CharacterAnimation.Stay
                : days <= 3 ? CharacterAnimation.Depressed : CharacterAnimation.Verydepressed;
        }

        public static void CharacterEmotionUp() {
            var index = Array.IndexOf(EmotionSteps, UserCharacter.Emotion);
            if (index < 0)
                index = Array.IndexOf(EmotionSteps, CharacterAnimation.Stay);

            UserCharacter.Emotion = EmotionSteps[Mathf.Min(index + 1, EmotionSteps.Length - 1)];
        }
    }
}
