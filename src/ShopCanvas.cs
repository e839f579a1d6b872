/*
 * Runs the shop screen: three packs (blocks, items, food) of eight purchases each are shown from
 * the Shop data. Tapping a cell buys one unit if the player has enough coins. Opening closes the
 * master canvas, resets to the block pack, refreshes the coin text and starts the tweens. Closing
 * stops them and reopens the master canvas. pack selects both the list that is shown and the list
 * CellButton and BuyButton charge from. current holds the index of the cell being bought.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game3
{
    public class ShopCanvas : MonoBehaviour
    {
        Canvas canvas;

        public CanvasMaster canvasMaster;
        public Shop shop;

        // UI
        public Image[] itemImages;
        public Text[] nameTexts;
        public Text[] priceTexts;
        public Outline[] packOutline;

        // confirmation
        public GameObject confirmation;
        public Image confirmImage;
        public Text confirmName;
        public Text confirmPrice;

        // cash
        public Text cashText;

        // tweens
        public TweenObject[] tweens;

        int pack;
        int current;

        private void Start()
        {
            canvas = GetComponent<Canvas>();
        }

        public void OpenCanvas()
        {
            // закрываем другое canvas
            canvasMaster.Close();
            // открываем это canvas
            canvas.enabled = true;

            // Each opening starts on the block pack, whatever pack was shown last.
            pack = 0;
            ShopInit();
            CashRefresh();

            // твины
            for (int i = 0; i < tweens.Length; i++)
            {
                tweens[i].Tween();
            }
        }

        public void CloseCanvas()
        {
            // твины
            for (int i = 0; i < tweens.Length; i++)
            {
                tweens[i].StopTween();
            }

            // закрываем это canvas
            canvas.enabled = false;
            // открываем canvas master
            canvasMaster.Open();
        }

        void ShopInit()
        {
            // The tab outline is updated before the cells, so both always match the same pack
            // value.
            PackRefresh();

            // Only the first eight entries of the chosen list are shown, so each purchase list and
            // each UI array needs at least eight entries. The three branches differ only in which
            // list they read.
            if (pack == 0)
            {
                // block prefabs
                for (int i = 0; i < 8; i++)
                {
                    itemImages[i].sprite = ItemMaster.Instance.GetCellInfo(shop.blockPurchases[i].type).sprite;
                    nameTexts[i].text = ItemMaster.Instance.GetCellInfo(shop.blockPurchases[i].type).name;
                    priceTexts[i].text = shop.blockPurchases[i].price.ToString();
                }
            }    
            else if (pack == 1)
            {
                // items
                for (int i = 0; i < 8; i++)
                {
                    itemImages[i].sprite = ItemMaster.Instance.GetCellInfo(shop.itemPurchases[i].type).sprite;
                    nameTexts[i].text = ItemMaster.Instance.GetCellInfo(shop.itemPurchases[i].type).name;
                    priceTexts[i].text = shop.itemPurchases[i].price.ToString();
                }
            }
            else if (pack == 2)
            {
                // food
                for (int i = 0; i < 8; i++)
                {
                    itemImages[i].sprite = ItemMaster.Instance.GetCellInfo(shop.foodPurchases[i].type).sprite;
                    nameTexts[i].text = ItemMaster.Instance.GetCellInfo(shop.foodPurchases[i].type).name;
                    priceTexts[i].text = shop.foodPurchases[i].price.ToString();
                }
            }
        }

        public void CashRefresh()
        {
            cashText.text = GameMaster.Instance.player.GetCoins().ToString();
        }

        public void PackButton(int i)
        {
            // Switching the pack redraws all eight cells and moves the outline to tab i.
            pack = i;
            ShopInit();
        }

        void PackRefresh()
        {
            // Only the outline at index pack is enabled; if pack is outside 0 to 2, none is.
            for (int i = 0; i < 3; i++)
            {
                if (i == pack)
                {
                    packOutline[i].enabled = true;
                }
                else
                {
                    packOutline[i].enabled = false;
                }
            }
        }

        /// <summary>
        /// The price comes from the same list the cells show. With 30 coins and a price of 40
        /// nothing happens; with exactly 40 coins the purchase goes through.
        /// </summary>
        public void CellButton(int i)
        {
            int p = 0;

            if (pack == 0)
            {
                p = shop.blockPurchases[i].price;
            }
            else if (pack == 1)
            {
                p = shop.itemPurchases[i].price;
            }
            else if (pack == 2)
            {
                p = shop.foodPurchases[i].price;
            }

            if (GameMaster.Instance.player.GetCoins() >= p)
            {
                current = i;
                // BuyButton is called straight away, so the purchase happens without the
                // confirmation panel being shown.
                BuyButton();
            }
        }

        public void CloseConfirmation()
        {
            confirmation.SetActive(false);
        }

        /// <summary>
        /// Expects current to have been set, and the player's coins checked, by CellButton; the
        /// check is not repeated here. Adds one unit of the chosen purchase to the backpack and
        /// subtracts its price.
        /// </summary>
        public void BuyButton()
        {
            if (pack == 0)
            {
                BackPack.Instance.AddToInventory(shop.blockPurchases[current].type, 1);
                GameMaster.Instance.player.ChangeCoinsNumber(-shop.blockPurchases[current].price);
            }
            else if (pack == 1)
            {
                BackPack.Instance.AddToInventory(shop.itemPurchases[current].type, 1);
                GameMaster.Instance.player.ChangeCoinsNumber(-shop.itemPurchases[current].price);
            }
            else if (pack == 2)
            {
                BackPack.Instance.AddToInventory(shop.foodPurchases[current].type, 1);
                GameMaster.Instance.player.ChangeCoinsNumber(-shop.foodPurchases[current].price);
            }
            CashRefresh();
        }

    }
}
