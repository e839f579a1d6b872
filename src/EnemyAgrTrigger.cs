/*
 * Trigger volume that switches its enemy to chasing when a Player enters; nothing in this class
 * turns that off.
 */
using UnityEngine;

namespace Game3 {
    public class EnemyAgrTrigger : MonoBehaviour {
        public Enemy enemy;
		private void OnTriggerEnter(Collider other)
		{
            Player player = other.GetComponent<Player>();
            if(player!=null)
            {
                enemy.Agr();
            }
		}
    }
}
