/*
 * Trigger volume that turns the dragon's aggression on when a Player enters and off when a Player
 * leaves, by calling Dragon.Triggered.
 */
using UnityEngine;

namespace Game3
{
    public class DragonAttackTrigger : MonoBehaviour
    {
        public Dragon dragon;
        private void OnTriggerEnter(Collider other)
        {
            Player player = other.GetComponent<Player>();
            if(player!=null)
            {
                dragon.Triggered(true);
            }
        }

        private void OnTriggerExit(Collider other)
        {
            Player player = other.GetComponent<Player>();
            if (player != null)
            {
                dragon.Triggered(false);
            }
        }
    }
}
