/*
 * Turns the bot on botGO on while a Player is inside this trigger collider and off when it leaves.
 * It does this by calling Active on the bot's ActiveTriggerInteface, which is looked up in Awake.
 */
using UnityEngine;

namespace Game3{
    public class ActiveTrigger : MonoBehaviour {
        public GameObject botGO;
        public ActiveTriggerInteface bot;
        void Awake() {
            bot = botGO.GetComponent<ActiveTriggerInteface>();
        }
        private void OnTriggerEnter(Collider other) {
            Player player = other.GetComponent<Player>();
            if (player != null)
                bot.Active(true);
        }
        private void OnTriggerExit(Collider other) {
            Player player = other.GetComponent<Player>();
            if (player != null)
                bot.Active(false);
        }
    } 
}
