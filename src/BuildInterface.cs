/*
 * Contract: return a GameObject to select, and add to the inventory.
 */
using UnityEngine;

namespace Game3
{
    public interface BuildInterface
    {
        GameObject GetSelect();
        void AddToInventory();
    }

}
