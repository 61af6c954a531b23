/*
 * Dresses a character by passing a part name and the IsMan flag to each assigned body-part slot,
 * and plays animations as Animator triggers.
 */
namespace Game.Characters
{
    using UnityEngine;

    public class CharacterBody : MonoBehaviour {
        public bool IsMan;
        public BodyPart Head;
        public BodyPart Tors;
        public BodyPart Legs;
        [SerializeField]
        private GameObject _headRoot;
        private Animator anim;

        private void Awake() {
            // Cached once here; if the object has no Animator, PlayAnimation quietly does nothing.
            this.anim = base.GetComponent<Animator>();
        }

        public void LoadTors(string name) {
            if (this.Tors != null) {
                this.Tors.Set(name, this.IsMan);
            }
        }

        public void LoadLegs(string name) {
            if (this.Legs != null) {
                this.Legs.Set(name, this.IsMan);
            }
        }

        public void LoadHead(string name) {
            if (this.Head != null) {
                this.Head.Set(name, this.IsMan);
            }
        }

        /// <summary>
        /// Copies the names stored in UserCharacter onto this body, skipping any slot left
        /// unassigned.
        /// </summary>
        public void LoadUserCharacter() {
            this.LoadTors(UserCharacter.Tors);
            this.LoadLegs(UserCharacter.Legs);
            this.LoadHead(UserCharacter.Head);
        }

        public void PlayAnimation(CharacterAnimation animation) {
            if (this.anim != null) {
                // The trigger name is the enum member's name, so the Animator needs a trigger
                // parameter spelled exactly the same.
                this.anim.SetTrigger(animation.ToString());
            }
        }
    }
}
