/*
 * Shows the backpack as a paged grid of eight cells, one of three lists at a time: blocks, items
 * or food, chosen by pack 0, 1 or 2. Opening resets the tab, page and selection, fills the cells
 * from BackPack and starts the tweens. Closing stops the tweens and reopens the main canvas. Tab,
 * page and cell buttons change pack, page and current, then redraw the cells, page arrows and
 * highlights. Use and delete act on the list entry at current + page * 8, so every change to the
 * list clears the selection and redraws.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game3{
    public class BackpackCanvas : MonoBehaviour
    {
        /// <summary>
        /// The backpack is hidden and shown by toggling enabled on this Canvas, while the
        /// GameObject stays active.
        /// </summary>
        private Canvas canvas;
        public CanvasMaster canvasMaster;
        public BuildMaster buildMaster;
        private BackPack backPack;
        /// <summary>
        /// The cell arrays are indexed by on-screen slot 0 to 7 and each needs at least eight
        /// entries; slot i shows list entry page * 8 + i.
        /// </summary>
        public Button[] buttonCell;
        public Image[] itemImages;
        public Text[] itemName;
        public Image [] selImages;
        public Text [] countText;
        /// <summary>
        /// One outline per tab, indexed by pack, so it needs at least three entries.
        /// </summary>
        public Outline [] packOutline;
        public GameObject useButton;
        public GameObject delButton;
        /// <summary>
        /// The selected slot on the current page, 0 to 7, or -1 for no selection; it is a slot, not
        /// a list index.
        /// </summary>
        private int current = -1;
        public GameObject rightButton;
        public GameObject leftButton;
        /// <summary>
        /// Zero-based page number; page 2 shows list entries 16 to 23.
        /// </summary>
        private int page = 0;
        /// <summary>
        /// Which list is shown: 0 blocks, 1 items, 2 food. Any other value leaves the cells
        /// untouched and makes CurrentPackCount return 0.
        /// </summary>
        private int pack = 0;
        public TweenObject [] tweens;

        /// <summary>
        /// Caches the canvas and the BackPack singleton, which OpenCanvas and every redraw read, so
        /// they need Start to have run first.
        /// </summary>
        void Start() {
            canvas = GetComponent<Canvas>();
            backPack = BackPack.Instance;
        }

        public void OpenCanvas(){
            // The main canvas is closed while the backpack is open and is reopened by CloseCanvas.
            canvasMaster.Close();
            canvas.enabled = true;
            // Every opening starts on the first tab and first page with nothing selected, whatever
            // was shown before.
            current = -1;
            page = 0;
            pack = 0;
            InitCells();
            RefreshSelect();
            InitButtons();
            RefreshPackSel();
            for (int i = 0; i < tweens.Length; i++)
            {
                tweens[i].Tween();
            }
        }
        public void CloseCanvas(){
            for (int i = 0; i < tweens.Length; i++)
            {
                tweens[i].StopTween();
            }
            canvas.enabled = false;
            canvasMaster.Open();
        }

        /// <summary>
        /// Fills all eight slots from the list chosen by pack. A slot with an entry at page * 8 + i
        /// gets its sprite and name from ItemMaster and becomes clickable; a slot past the end is
        /// hidden and disabled. Example: with 11 food entries, page 1 fills slots 0 to 2 with
        /// entries 8 to 10 and blanks slots 3 to 7.
        /// </summary>
        private void InitCells(){
            if(pack == 0){
                for (int i = 0; i < 8; i++){
                    if(backPack.blockCells.Count > page * 8 + i){
                        itemName[i].enabled = true;
                        buttonCell[i].interactable = true;
                        itemImages[i].enabled = true;
                        itemImages[i].sprite = ItemMaster.Instance.GetCellInfo(backPack.blockCells[page*8+i].type).sprite;
                        itemName[i].text = ItemMaster.Instance.GetCellInfo(backPack.blockCells[page*8+i].type).name;
                        int n = backPack.blockCells[page*8+i].count;
                        // The count is shown only for stacks above one, so a single item shows no
                        // number.
                        if (n > 1){
                            countText[i].enabled = true;
                            countText[i].text = backPack.blockCells[page*8+i].count.ToString();
                        }
                        else{
                            countText[i].enabled = false;
                        }
                    }
                    else{
                        buttonCell[i].interactable = false;
                        itemImages[i].enabled = false;
                        countText[i].enabled = false;
                        itemName[i].enabled = false;
                    }
                }
            }
            
            else if(pack == 1){
                for (int i = 0; i < 8; i++){
                    if(backPack.itemCells.Count > page * 8 + i){
                        itemName[i].enabled = true;
                        buttonCell[i].interactable = true;
                        itemImages[i].enabled = true;
                        itemImages[i].sprite = ItemMaster.Instance.GetCellInfo(backPack.itemCells[page*8+i].type).sprite;
                        itemName[i].text = ItemMaster.Instance.GetCellInfo(backPack.itemCells[page*8+i].type).name;
                        int n = backPack.itemCells[page*8+i].count;
                        if (n > 1){
                            countText[i].enabled = true;
                            countText[i].text = backPack.itemCells[page*8+i].count.ToString();
                        }
                        else{
                            countText[i].enabled = false;
                        }
                    }
                    else{
                        itemImages[i].enabled = false;
                        buttonCell[i].interactable = false;
                        countText[i].enabled = false;
                        itemName[i].enabled = false;
                    }
                }
            
            }
            else if(pack == 2){
                for (int i = 0; i < 8; i++){
                    if(backPack.foodCells.Count > page * 8 + i){
                        itemName[i].enabled = true;
                        itemImages[i].enabled = true;
                        buttonCell[i].interactable = true;
                        itemImages[i].sprite = ItemMaster.Instance.GetCellInfo(backPack.foodCells[page*8+i].type).sprite;
                        itemName[i].text = ItemMaster.Instance.GetCellInfo(backPack.foodCells[page*8+i].type).name;
                        int n = backPack.foodCells[page*8+i].count;
                        if (n > 1){
                            countText[i].enabled = true;
                            countText[i].text = backPack.foodCells[page*8+i].count.ToString();
                        }
                        else{
                            countText[i].enabled = false;
                        }
                    }
                    else{
                        itemImages[i].enabled = false;
                        buttonCell[i].interactable = false;
                        countText[i].enabled = false;
                        itemName[i].enabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// leftButton appears while entries exist past this page: 17 entries on page 1 give 17 &gt;
        /// 16, so it shows, and on page 2 it hides. rightButton appears on any page after the
        /// first.
        /// </summary>
        private void InitButtons(){
            if(CurrentPackCount() > 8 + page * 8){
                leftButton.SetActive(true);
            }
            else{
                leftButton.SetActive(false);
            }
            if (page > 0){
                rightButton.SetActive(true);
            }
            else{
                rightButton.SetActive(false);
            }
        }
        /// <summary>
        /// Length of the list for the current tab; the page arrows are its only user.
        /// </summary>
        private int CurrentPackCount(){
            if(pack == 0) return backPack.blockCells.Count;
            else if(pack == 1) return backPack.itemCells.Count;
            else if(pack == 2) return backPack.foodCells.Count;
            else return 0;
        }

        /// <summary>
        /// Slot buttons pass their slot number. Empty slots are made non-interactable, so a click
        /// can only come from a filled slot.
        /// </summary>
        public void CellButton(int i){
            current = i;
            RefreshSelect();
        }
        /// <summary>
        /// Highlights only the selected slot, and shows the use and delete buttons only while
        /// something is selected.
        /// </summary>
        private void RefreshSelect(){
            for (int i = 0; i < 8; i++){
                if(i == current){
                    selImages[i].enabled = true;
                }
                else{
                    selImages[i].enabled = false;
                }
            }
            bool b = current != -1;
            useButton.SetActive(b);
            delButton.SetActive(b);
        }

        /// <summary>
        /// Shifts page by i and clears the selection, because the same slot now points at a
        /// different entry.
        /// </summary>
        public void PageButton(int i){
            page += i;
            current = -1;
            InitButtons();
            InitCells();
            RefreshSelect();
        }

        /// <summary>
        /// Switching tabs goes back to the first page, because the old page number may lie past the
        /// end of the new list.
        /// </summary>
        public void PackButton(int i){
            pack = i;
            page = 0;
            current = -1;
            InitButtons();
            InitCells();
            RefreshSelect();
            RefreshPackSel();
        }

        /// <summary>
        /// Outlines only the active tab.
        /// </summary>
        private void RefreshPackSel(){
            for (int i = 0; i < 3; i++){
                if(i == pack){
                    packOutline[i].enabled = true;
                }
                else{
                    packOutline[i].enabled = false;
                }
            }
        }

        /// <summary>
        /// Blocks start building and close the backpack. An item starts building if BuildMaster has
        /// build info for its type; otherwise it is equipped as a weapon. Either way the backpack
        /// closes. Food keeps it open: it heals 4, adds 2 satiety, counts apples for quests,
        /// removes the type through BackPack and redraws.
        /// </summary>
        public void UseButton(){
            if(current != -1){
                if(pack == 0){
                    buildMaster.StartBuilding(backPack.blockCells[current + page * 8].type);
                    CloseCanvas();
                }
                else if(pack == 1){
                    if(buildMaster.GetItemInfo(backPack.itemCells[current + page * 8].type) != null){
                        buildMaster.StartBuilding(backPack.itemCells[current + page * 8].type);
                    }
                    else{
                        GameMaster.Instance.player.weaponMaster.ChangeWeapon(backPack.itemCells[current + page * 8].type);
                    }
                    
                    CloseCanvas();
                }
                else if(pack == 2){
                    
                    if(backPack.foodCells[current + page * 8].type == FoodType.apple){
                        QuestMaster.Instance.DoAction(Actions.eatApples);
                    }
                    GameMaster.Instance.player.Heal(4);
                    GameMaster.Instance.player.Eat(2);
                    backPack.RemoveFromInventory(backPack.foodCells[current + page * 8].type);
                    // The list may have changed, so the selection is cleared and the cells and
                    // arrows are redrawn from the current contents.
                    current = -1;
                    InitCells();
                    InitButtons();
                    RefreshSelect();
                }
            }
        }
        /// <summary>
        /// Removes the selected entry's type through BackPack for whichever tab is open, then
        /// clears the selection and redraws the same way as the food branch of UseButton.
        /// </summary>
        public void DeleteButton(){
            if(current != -1){
                if(pack == 0){
                    backPack.RemoveFromInventory(backPack.blockCells[current + page * 8].type);
                }
                else if(pack == 1){
                    backPack.RemoveFromInventory(backPack.itemCells[current + page * 8].type);
                }
                else if(pack == 2){
                    backPack.RemoveFromInventory(backPack.foodCells[current + page * 8].type);
                }
                current = -1;
                InitCells();
                InitButtons();
                RefreshSelect();
            }
        }
    }
}
