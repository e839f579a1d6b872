/*
 * Placed block that the player can pick back up: it adds one of its BlockType to the backpack and
 * destroys itself.
 */
using UnityEngine;

namespace Game3 {
    public class BuildBlock : MonoBehaviour, BuildInterface {
        //parametrs
        public BlockType type;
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
