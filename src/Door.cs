/*
 * Opens the door when a Player enters its trigger and closes it when a Player leaves. The isOpen
 * flag keeps repeated enter or exit events from restarting the same animation, so each clip plays
 * only on a real state change.
 */
using UnityEngine;

namespace Game3
{
    public class Door : MonoBehaviour
    {
        private bool isOpen;
        public Animation anim;
        private void OnTriggerEnter(Collider other)
        {
            Player player = other.GetComponent<Player>();
            if (player != null)
            {
                if (!isOpen)
                {
                    isOpen = true;
                    anim.Play("openDoor");
                }
            }
        }

        private void OnTriggerExit(Collider other)
        {
            Player player = other.GetComponent<Player>();
            if (player != null)
            {
                if (isOpen)
                {
                    isOpen = false;
                    anim.Play("closeDoor");
                }
            }
        }
    }
}
