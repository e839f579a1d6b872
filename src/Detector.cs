/*
 * Every 0.15 seconds, casts a 3-unit ray from this object along the camera view and clears the
 * previous highlight and UI. It then reacts to what was hit: DetectedObject targets get Detect,
 * BuildInterface targets show their selection and the take button, and Resource targets show their
 * name in the description panel. Take passes the remembered build to its AddToInventory.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game3{
    public class Detector : MonoBehaviour {
        /// <summary>
        /// This is shorter than Animal's 0.25 s watch timer, so a steady gaze keeps refreshing it.
        /// </summary>
        private float castInterval = 0.15f;
        private float timer = 0;
        private GameObject currentSelect;
        private BuildInterface currentBuild;
        public GameObject takeButton;
        public GameObject descPanel;
        public Text descText;
        void Update() {
            timer -= Time.deltaTime;
            if (timer <= 0) {
                timer = castInterval;
                Cast();
            }
        }
        void Cast() {
            RaycastHit hit;
            Vector3 sourcePos = transform.position;
            Vector3 dir = Camera.main.transform.forward;
            LayerMask layer = 1 << 0 | 1 << 10 | 1 << 13 | 1 << 15;
            // Everything is reset before each cast, so the highlight and buttons vanish as soon as
            // the ray misses.
            if (currentSelect != null) {
                currentSelect.SetActive(false);
                currentSelect = null;
                currentBuild = null;
            }
            takeButton.SetActive(false);
            descPanel.SetActive(false);
            if (Physics.Raycast(sourcePos, dir, out hit, 3, layer)) {
                DetectedObject detected = hit.collider.GetComponent<DetectedObject>();
                if (detected != null)
                    detected.Detect();
                BuildInterface getBuild = hit.collider.GetComponent<BuildInterface>();
                if (getBuild != null) {
                    currentBuild = getBuild;
                    currentSelect = getBuild.GetSelect();
                    currentSelect.SetActive(true);
                    takeButton.SetActive(true);
                }
                Resource res = hit.collider.GetComponent<Resource>();
                if (res != null) {
                    descPanel.SetActive(true);
                    descText.text = ResourceMaster.Instance.GetResName(res.resourceType);
                }
            }
        }
        public void Take() {
            currentBuild.AddToInventory();
        }
    }
}
