/*
 * Lookup table for the display data of blocks, items and food. Three inspector lists hold cells
 * that each pair a localized name and a sprite with an enum type. Start overwrites the names of
 * the first eight cells of each list with localization keys. GetCellInfo returns the first cell
 * matching the given type, or null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game3
{
    public class ItemMaster : MonoBehaviour
    {
        private static ItemMaster instance;
        public static ItemMaster Instance { get { return instance; } }

        public List<BlockCell> blockList;
        public List<ItemCell> itemList;
        public List<FoodCell> foodList;

        private void Awake()
        {
            if (instance == null) instance = this;
        }

        // Start is called before the first frame update
        private void Start()
        {
            // Each list must hold at least eight cells; block cell 3 reads key "103", item cell 3
            // reads "113", and food cell 3 reads "123".
            for (int i = 0; i < 8; i++)
            {
                blockList[i].name = LocalizationManager.Instance.GetByKey("10" + i.ToString());
            }

            for (int i = 0; i < 8; i++)
            {
                itemList[i].name = LocalizationManager.Instance.GetByKey("11" + i.ToString());
            }

            for (int i = 0; i < 8; i++)
            {
                foodList[i].name = LocalizationManager.Instance.GetByKey("12" + i.ToString());
            }
        }

        /// <summary>
        /// Each overload does a linear search: with duplicate types the earlier entry wins, and
        /// null means the type is not listed.
        /// </summary>
        public BlockCell GetCellInfo(BlockType type)
        {
            for (int i = 0; i < blockList.Count; i++)
            {
                if (type == blockList[i].blockType)
                {
                    return blockList[i];
                }
            }
            return null;
        }

        public ItemCell GetCellInfo(ItemType type)
        {
            for (int i = 0; i < itemList.Count; i++)
            {
                if (type == itemList[i].itemType)
                {
                    return itemList[i];
                }
            }
            return null;
        }

        public FoodCell GetCellInfo(FoodType type)
        {
            for (int i = 0; i < foodList.Count; i++)
            {
                if (type == foodList[i].foodType)
                {
                    return foodList[i];
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Shared base: name is overwritten at Start for the first eight cells of each list, and sprite
    /// comes from the inspector.
    /// </summary>
    [System.Serializable]
    public class ItemMasterCell
    {
        public string name;
        public Sprite sprite;
    }

    [System.Serializable]
    public class BlockCell:ItemMasterCell
    {
        public BlockType blockType;
    }

    [System.Serializable]
    public class ItemCell : ItemMasterCell
    {
        public ItemType itemType;
    }

    [System.Serializable]
    public class FoodCell : ItemMasterCell
    {
        public FoodType foodType;
    }
}
