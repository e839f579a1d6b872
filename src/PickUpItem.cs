/*
 * Food pickup: when a Player touches it, it spawns a PickUpMesh that flies to the player, adds one
 * of its FoodType to the backpack and destroys itself.
 */
using UnityEngine;

namespace Game3
{
    public class PickUpItem : MonoBehaviour
    {
        public FoodType type;
        public PickUpMesh mesh;
        private void OnTriggerEnter(Collider other)
        {
            Player player = other.GetComponent<Player>();
            if(player!=null)
            {
                Instantiate(mesh, transform.position,transform.rotation);
                BackPack.Instance.AddToInventory(type, 1);
                Destroy(gameObject);
            }
        }
    }
}
