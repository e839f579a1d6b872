/*
 * Runs placement mode for blocks and items from the backpack, and saves and restores what was
 * built. StartBuilding selects the table entry and starts the Building coroutine. Each frame, that
 * coroutine casts from the player along the camera view, snaps the hit to a whole-unit grid, moves
 * a preview trigger there and enables the build button only when placement is allowed. BuildButton
 * spawns the real prefab at the preview, spends one unit from BackPack, reports quest actions and
 * ends the mode when the stack is empty. GetData collects every BuildItem and BuildBlock in the
 * scene, and SetData respawns them from the prefab tables.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game3{
    /// <summary>
    /// Save format for placed builds: one entry per placed item or block, holding its pose and
    /// type.
    /// </summary>
    [System.Serializable]
    public class BuildData {
        public List<buildsItemData> buildItemsList = new List<buildsItemData>();
        public List<buildsBlockData> buildBlocksList = new List<buildsBlockData>();
        [System.Serializable]
        public class buildsItemData {
            public Vector3 position;
            public Quaternion rotation;
            public ItemType type;
            public buildsItemData (Vector3 p, Quaternion q, ItemType t) {
                position = p;
                rotation = q;
                type = t;
            }
        }
        [System.Serializable]
        public class buildsBlockData {
            public Vector3 position;
            public Quaternion rotation;
            public BlockType type;
            public buildsBlockData (Vector3 p, Quaternion q, BlockType t) {
                position = p;
                rotation = q;
                type = t;
            }
        }
    }
    /// <summary>
    /// Table row tying an item type to its prefab and its placement preview; builtOnlyOnGround
    /// restricts placement to surfaces tagged "ground".
    /// </summary>
    [System.Serializable]
    public class ItemInfo {
        public ItemType type;
        public GameObject prefab;
        public BuildCheck trigger;
        public bool builtOnlyOnGround;
    }
    [System.Serializable]
    public class BlockInfo {
        public BlockType type;
        public GameObject prefab;
        public BuildCheck trigger;
    }
    public class BuildMaster : MonoBehaviour {
        private static BuildMaster instance;
        public static BuildMaster Instance {
            get {return instance;}
        }
        public ItemInfo[] itemInfo;
        public BlockInfo[] blockInfo;
        public GameObject buildUI;
        public Button buildButton;
        /// <summary>
        /// Chooses which of currentBlock or currentItem, and which spawn path, the coroutine and
        /// buttons use.
        /// </summary>
        bool blockBuild = false;
        private BlockInfo currentBlock;
        private ItemInfo currentItem;
        /// <summary>
        /// Loop flag for Building; Stop clears it so the coroutine exits after its current frame.
        /// </summary>
        private bool building = false;
        private BuildCheck currentTrigger;
        void Awake() {
            if (instance == null)
                instance = this;
        }
        public void StartBuilding(BlockType type) {
            blockBuild = true;
            building = true;
            currentBlock = GetBlockInfo(type);
            StartCoroutine(Building());
            buildUI.SetActive(true);
        }
        public void StartBuilding(ItemType type) {
            blockBuild = false;
            building = true;
            currentItem = GetItemInfo(type);
            StartCoroutine(Building());
            buildUI.SetActive(true);
        }
        /// <summary>
        /// Hits only layer 10, reaching 5 units along the camera forward from 0.2 above the
        /// player's position.
        /// </summary>
        IEnumerator Building() {
            Player player = GameMaster.Instance.player;
            LayerMask layer = 1 << 10;
            bool b = false;
            if (currentTrigger != null)
                Destroy(currentTrigger.gameObject);
            do {
                Vector3 source = player.transform.position;
                source.y += 0.2f;
                RaycastHit hit;
                if (Physics.Raycast(source, Camera.main.transform.forward, out hit, 5,layer)) {
                    Vector3 v = hit.point;
                    v = Round(v, hit.normal);
                    if (currentTrigger == null && blockBuild)
                        SpawnBlockTrigger(v);
                    else if (currentTrigger == null && !blockBuild)
                        SpawnItemTrigger(v);
                    currentTrigger.transform.position = v;
                    // The preview's own check decides placement. Items are also refused on
                    // vertical faces (normal.y of 0) and, when builtOnlyOnGround is set, on
                    // anything not tagged "ground".
                    b = currentTrigger.canBePlaced;
                    if (!blockBuild) {
                        if (hit.normal.y == 0)
                            b = false;
                        if (hit.collider.gameObject.tag != "ground" && currentItem.builtOnlyOnGround)
                            b = false;
                    }
                }
                else {
                    // With no hit, the preview floats 5 units ahead of a point 0.4 above the
                    // player, and building is refused.
                    b = false;
                    Vector3 p = player.transform.position;
                    p.y += 0.4f;
                    p +=  Camera.main.transform.forward * 5;
                    if (currentTrigger == null && blockBuild)
                        SpawnBlockTrigger(p);
                    else if (currentTrigger == null && !blockBuild)
                        SpawnItemTrigger(p);
                    currentTrigger.transform.position = p;
                }
                buildButton.interactable = b;
                // Waits one frame per pass; as a do-while, the loop body runs at least once even
                // if building is already false.
                yield return null;
            } while (building);
        }
        void SpawnBlockTrigger(Vector3 v) {
            // Previews spawn unrotated; RotateButton turns them later, and the built prefab copies
            // that rotation.
            currentTrigger = 
                Instantiate(currentBlock.trigger,v,Quaternion.Euler(Vector3.zero));
        }
        void SpawnItemTrigger(Vector3 v) {
            currentTrigger = 
                Instantiate(currentItem.trigger,v,Quaternion.Euler(Vector3.zero));
        }
        /// <summary>
        /// Snaps to the grid cell beside the hit face, with height rounded without any normal
        /// offset. For example, a hit at (2.4, 1.49, 3.0) with normal (1, 0, 0) gives x =
        /// round(2.9) = 3, y = 1, z = 3.
        /// </summary>
        Vector3 Round(Vector3 v, Vector3 normal) {
            v.y = (int)Mathf.Round(v.y);
            v.x = (int)Mathf.Round(v.x + normal.x * 0.5f);
            v.z = (int)Mathf.Round(v.z + normal.z * 0.5f);
            return v;
        }
        public ItemInfo GetItemInfo(ItemType type) {
            for (int i = 0; i < itemInfo.Length; i++) {
                if (itemInfo[i].type == type)
                    return itemInfo[i];
            }
            return null;
        }
        BlockInfo GetBlockInfo(BlockType type) {
            for (int i = 0; i < blockInfo.Length; i++) {
                if (blockInfo[i].type == type)
                    return blockInfo[i];
            }
            return null;
        }
        /// <summary>
        /// Rechecks canBePlaced here rather than relying on the button state. Each press spends one
        /// unit, and when GetCount reaches 0 the mode stops so nothing is built without stock.
        /// </summary>
        public void BuildButton() {
            if (currentTrigger.canBePlaced == true) {
                if (blockBuild) {
                    Instantiate(currentBlock.prefab, currentTrigger.transform.position,
                        currentTrigger.transform.rotation);
                    BackPack.Instance.RemoveFromInventory(currentBlock.type);
                    QuestMaster.Instance.DoAction(Actions.buildBlock);
                    if (BackPack.Instance.GetCount(currentBlock.type) == 0)
                        Stop();
                }
                else {
                    Instantiate(currentItem.prefab, currentTrigger.transform.position,
                        currentTrigger.transform.rotation);
                    BackPack.Instance.RemoveFromInventory(currentItem.type);
                    // Only tent, bonfire and door report quest actions; other item types just
                    // spend stock.
                    if (currentItem.type == ItemType.tent)
                        QuestMaster.Instance.DoAction(Actions.placeTent);
                    if (currentItem.type == ItemType.bonfire)
                        QuestMaster.Instance.DoAction(Actions.buildFire);
                    if (currentItem.type == ItemType.door)
                        QuestMaster.Instance.DoAction(Actions.buildDoor);
                    if (BackPack.Instance.GetCount(currentItem.type) == 0)
                        Stop();
                }
            }
        }
        public void CancelButton() {
            Stop();
        }
        /// <summary>
        /// Needs a live preview. currentTrigger is destroyed and nulled so the next Building run
        /// spawns a fresh one.
        /// </summary>
        void Stop() {
            Destroy(currentTrigger.gameObject);
            currentTrigger = null;
            currentBlock = null;
            currentItem = null;
            building = false;
            buildUI.SetActive(false);
        }
        /// <summary>
        /// Turns the preview in 90-degree steps about the vertical axis, with up and down giving
        /// opposite directions.
        /// </summary>
        public void RotateButton(bool right) {
            Vector3 dir;
            if (right)
                dir = Vector3.up;
            else
                dir = Vector3.down;
            currentTrigger.transform.Rotate(dir, 90);
        }
        /// <summary>
        /// Reads pose and type from every BuildItem and BuildBlock present at save time; objects
        /// without those components are not saved.
        /// </summary>
        public BuildData GetData() {
            BuildData data = new BuildData();
            var buildsItem = new List<BuildItem>();
            var buildsBlock = new List<BuildBlock>();
            buildsItem.AddRange(FindObjectsOfType<BuildItem>());
            buildsBlock.AddRange(FindObjectsOfType<BuildBlock>());
            for (int i = 0; i < buildsItem.Count; i++) {
                data.buildItemsList.Add(new BuildData.buildsItemData(
                    buildsItem[i].transform.position, buildsItem[i].transform.rotation, buildsItem[i].type
                ));
            }
            for (int i = 0; i < buildsBlock.Count; i++) {
                data.buildBlocksList.Add(new BuildData.buildsBlockData(
                    buildsBlock[i].transform.position, buildsBlock[i].transform.rotation, buildsBlock[i].type
                ));
            }
            return data;
        }
        /// <summary>
        /// Blocks are spawned before items. Each saved type needs a row in blockInfo or itemInfo,
        /// because the lookup result is used directly.
        /// </summary>
        public void SetData(BuildData d) {
            for (int i = 0; i < d.buildBlocksList.Count; i++) {
                Instantiate(GetBlockInfo(d.buildBlocksList[i].type).prefab,d.buildBlocksList[i].position,
                    d.buildBlocksList[i].rotation);
            }
            for (int i = 0; i < d.buildItemsList.Count; i++) {
                Instantiate(GetItemInfo(d.buildItemsList[i].type).prefab,d.buildItemsList[i].position,
                    d.buildItemsList[i].rotation);
            }
        }
    }  
}
