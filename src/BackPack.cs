/*
 * Keeps the player's inventory as three lists of type/count cells, one each for blocks, items and
 * food, and each list holds at most 8 distinct types. Adding merges into a cell of the same type
 * or opens a new one, and removing takes one unit and drops the cell once it reaches zero.
 * GetCount reports 0 for absent types. GetData and SetData pass the same list objects to and from
 * BackPackData for saving and loading. The component publishes itself through a static Instance
 * set by the first one to wake.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game3{
    /// <summary>
    /// One stack: a block type and how many of it are held.
    /// </summary>
    [System.Serializable]
    public class BackPackBlockCell{
        public BlockType type;
        public int count;
        public BackPackBlockCell (BlockType _type, int _count) {
            type = _type;
            count = _count;
        }
    }
    [System.Serializable]
    public class BackPackItemCell{
        public ItemType type;
        public int count;
        public BackPackItemCell (ItemType _type, int _count) {
            type = _type;
            count = _count;
        }
    }
    [System.Serializable]
    public class BackPackFoodCell{
        public FoodType type;
        public int count;
        public BackPackFoodCell (FoodType _type, int _count) {
            type = _type;
            count = _count;
        }
    }
    public class BackPack : MonoBehaviour {
        private static BackPack instance;
        public static BackPack Instance{get{return instance;}}
        /// <summary>
        /// Limits distinct types per list, not the total count, so a single stack can grow without
        /// bound.
        /// </summary>
        private const int packSize = 8; 
        public List<BackPackBlockCell> blockCells = new List<BackPackBlockCell>();
        public List<BackPackItemCell> itemCells = new List<BackPackItemCell>();
        public List<BackPackFoodCell> foodCells = new List<BackPackFoodCell>();
        /// <summary>
        /// A later copy leaves Instance pointing at the first one.
        /// </summary>
        void Awake() {
            if (instance == null)
                instance = this;
        }
        /// <summary>
        /// Returns false only when the type is absent and 8 cells already exist. For example, with
        /// 8 block types held, adding 3 of a held type still succeeds, while a ninth type is
        /// refused and nothing is stored.
        /// </summary>
        public bool AddToInventory(BlockType type, int count) {
            for (int i = 0; i < blockCells.Count; i++) {
                if (blockCells[i].type == type) {
                    blockCells[i].count += count;
                    return true;
                }
            }
            if (blockCells.Count < packSize) {
                blockCells.Add(new BackPackBlockCell(type, count));
                return true;
            }
            return false;
        }
        /// <summary>
        /// Same merge-or-append rule as the block overload, applied to itemCells.
        /// </summary>
        public bool AddToInventory(ItemType type, int count) {
            for (int i = 0; i < itemCells.Count; i++) {
                if (itemCells[i].type == type) {
                    itemCells[i].count += count;
                    return true;
                }
            }
            if (itemCells.Count < packSize) {
                itemCells.Add(new BackPackItemCell(type, count));
                return true;
            }
            return false;
        }
        /// <summary>
        /// Same merge-or-append rule as the block overload, applied to foodCells.
        /// </summary>
        public bool AddToInventory(FoodType type, int count) {
            for (int i = 0; i < foodCells.Count; i++) {
                if (foodCells[i].type == type) {
                    foodCells[i].count += count;
                    return true;
                }
            }
            if (foodCells.Count < packSize) {
                foodCells.Add(new BackPackFoodCell(type, count));
                return true;
            }
            return false;
        }
        /// <summary>
        /// Takes exactly one unit from the matching cell and removes the cell at 0 or below,
        /// returning false if the type is absent. Returning right after RemoveAt means the loop
        /// never reads a shifted index.
        /// </summary>
        public bool RemoveFromInventory(BlockType type) {
            for (int i = 0; i < blockCells.Count; i++) {
                if (type == blockCells[i].type) {
                    blockCells[i].count--;
                    if (blockCells[i].count <= 0)
                        blockCells.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Same one-unit removal as the block overload, applied to itemCells.
        /// </summary>
        public bool RemoveFromInventory(ItemType type) {
            for (int i = 0; i < itemCells.Count; i++) {
                if (type == itemCells[i].type) {
                    itemCells[i].count--;
                    if (itemCells[i].count <= 0)
                        itemCells.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Same one-unit removal as the block overload, applied to foodCells.
        /// </summary>
        public bool RemoveFromInventory(FoodType type) {
            for (int i = 0; i < foodCells.Count; i++) {
                if (type == foodCells[i].type) {
                    foodCells[i].count--;
                    if (foodCells[i].count <= 0)
                        foodCells.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Returns 0 for absent types; BuildMaster relies on this to end building when a stack runs
        /// out.
        /// </summary>
        public int GetCount(BlockType type) {
            for (int i = 0; i < blockCells.Count; i ++) {
                if (blockCells[i].type == type) {
                    return blockCells[i].count;
                }
            }
            return 0;
        }
        public int GetCount(ItemType type) {
            for (int i = 0; i < itemCells.Count; i ++) {
                if (itemCells[i].type == type) {
                    return itemCells[i].count;
                }
            }
            return 0;
        }
        public int GetCount(FoodType type) {
            for (int i = 0; i < foodCells.Count; i ++) {
                if (foodCells[i].type == type) {
                    return foodCells[i].count;
                }
            }
            return 0;
        }
        /// <summary>
        /// The lists themselves go into BackPackData, not copies, so later inventory changes also
        /// show in the returned object.
        /// </summary>
        public BackPackData GetData() {
            BackPackData data = new BackPackData() {
                buildPack = blockCells,
                itemPack = itemCells,
                foodPack = foodCells
            };
            return data;
        }
        /// <summary>
        /// Replaces the lists wholesale; the 8-type limit is not checked on loaded data.
        /// </summary>
        public void SetData(BackPackData data) {
            blockCells = data.buildPack;
            itemCells = data.itemPack;
            foodCells = data.foodPack;
        }
    }
}
