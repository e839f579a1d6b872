/*
 * Barrier at the edge of the world: a Player inside its trigger sees a canvas, which hides again
 * on exit. OpenPath turns off the blocking collider, deactivates the canvas object and shows the
 * map target only when isTarget is true. Awake switches off the MapTarget component.
 */
using UnityEngine;

namespace Game3
{
    public class EndWorldTrigger : MonoBehaviour
    {
        public Canvas canvas;
        public Collider coll;
        public MapTarget target;

        private void Awake()
        {
            target.enabled = false;
        }

        private void OnTriggerEnter(Collider other)
        {
            Player player = other.GetComponent<Player>();
            if(player!=null)
            {
                canvas.enabled = true;
            }
        }

        private void OnTriggerExit(Collider other)
        {
            Player player = other.GetComponent<Player>();
            if(player!=null)
            {
                canvas.enabled = false;
            }
        }

        public void OpenPath(bool isTarget)
        {
            coll.enabled = false;
            canvas.gameObject.SetActive(false);
            target.gameObject.SetActive(isTarget);
        }
    }
}
