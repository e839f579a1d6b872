/*
 * Placement check for a build preview: any trigger contact clears canBePlaced, and it turns true
 * again only after 0.15 s with no contact, because each OnTriggerStay restarts the timer.
 */
using UnityEngine;

namespace Game3 {
    public class BuildCheck : MonoBehaviour {
        public bool canBePlaced;
        private float timer = 0;

        //colliders events
        private void OnTriggerStay(Collider other) {
            canBePlaced = false;
            timer = 0.15f;
        }

        private void Update() {
            if(!canBePlaced) {
                timer -= Time.deltaTime;
                if(timer <= 0) {
                    canBePlaced = true;
                }
            }
        }
    }
}
