/*
 * Declares three inspector-edited price lists, one for each kind of goods, each pairing a block,
 * item or food type with its price; no buying logic lives here.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game3{

    [System.Serializable]
    public class BLockPurchase{
        public BlockType type;
        public int price;
    }

    [System.Serializable]
    public class ItemPurchase{
        public ItemType type;
        public int price;
    }

    [System.Serializable]
    public class FoodPurchase{
        public FoodType type;
        public int price;
    }

    public class Shop : MonoBehaviour
    {
        public List<BLockPurchase> blockPurchases;
        public List<ItemPurchase> itemPurchases;
        public List<FoodPurchase> foodPurchases;
    }
}
