/*
 * Shows the sleep button while the player stands in the tent's trigger at an hour below 6, and
 * hides it at other hours or when the player leaves.
 */
using UnityEngine;

namespace Game3
{
    public class Tent : BuildItem // Сюжетный объект
    {
        private GameObject sleepButton;
        private void Start() {
            sleepButton = CanvasMaster.Instance.sleepCanvas.sleepButton.gameObject;
        }
        /// <summary>
        /// Runs on every physics step the player stays inside, so the button follows the clock
        /// without the player having to re-enter.
        /// </summary>
        private void OnTriggerStay(Collider other) {
            Player player = other.GetComponent<Player>();
            if (player != null){
                Check();
            }
        }
        private void OnTriggerExit(Collider other) {
            Player player = other.GetComponent<Player>();
            if (player != null){
                sleepButton.SetActive(false);
            }
        }
        private void Check(){
            int h = WorldMaster.Instance.GetHour();
            if(h < 6){
                if(!sleepButton.activeSelf) sleepButton.SetActive(true);
            }
            else{
                sleepButton.SetActive(false);
            }
        }
        public void SleepButton() {
        }
    }
}
