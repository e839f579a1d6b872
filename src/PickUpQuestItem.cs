/*
 * Reports its quest action once when the player touches it, then removes itself.
 */
using UnityEngine;

namespace Game3 {
    public class PickUpQuestItem : MonoBehaviour {
        public Actions action;
        public QuestItem item;
        /// <summary>
        /// Stops further trigger calls from reporting again before Destroy takes effect at the end
        /// of the frame.
        /// </summary>
        bool done = false;
        private void OnTriggerEnter(Collider other) {
            if (other.GetComponent<Player>() != null && done == false) {
                done = true;
                QuestMaster.Instance.DoAction(action);
                Destroy(gameObject);
            }
        }
    }
}
