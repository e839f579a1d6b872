/*
 * Placed item that the player can pick back up: it adds one of its ItemType to the backpack and
 * destroys itself.
 */
using UnityEngine;

namespace Game3 {
    public class BuildItem : MonoBehaviour, BuildInterface {
        //parametrs
        public ItemType type;
        public GameObject select;

        public void AddToInventory() {
            BackPack.Instance.AddToInventory(type, 1);
            Destroy(gameObject);
        }

        public GameObject GetSelect() {
            return select;
        }
    }
}
