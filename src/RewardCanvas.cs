/*
 * Offers two rewards for watching an ad, coins (type 0) and healing (type 1), each with its own
 * 120 s cooldown. Update counts both timers down in unscaled time and shows the current reward's
 * remaining seconds on the watch button. When a timer runs out, Update enables that reward again.
 * Opening pauses the game while the game canvas is shown. A successful ad grants the reward,
 * starts its cooldown and closes the screen.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game3
{
    public class RewardCanvas : MonoBehaviour
    {
        Canvas canvas;
        public Text[] rewardText;
        public GameObject[] rewardObject;
        public Text watchButtonText;
        public Button watchButton;

        int currentReward;

        float delay = 120;
        /// <summary>
        /// Both timers start at 0, so both rewards are available at launch. The timers keep falling
        /// below 0, so RewardEnable(true, i) runs every frame once a cooldown is over.
        /// </summary>
        float[] timer = new float[2];
        bool[] rewardEnable = { true, true };

        private void Start()
        {
            canvas = GetComponent<Canvas>();
        }

        

        private void Update()
        {
            for (int i = 0; i < 2; i++)
            {
                // Unscaled time keeps the cooldown running while OpenCanvas has set timeScale to
                // 0.
                timer[i] -= Time.unscaledDeltaTime;

                if (currentReward == i)
                {
                    // Mathf.Round turns 87.4 into 87, shown as "87s". Once the timer has expired,
                    // RewardEnable below replaces this text in the same frame.
                    watchButtonText.text = Mathf.Round(timer[i]) + "s";
                }

                if (timer[i] <= 0)
                {
                    RewardEnable(true, i);
                }
            }
        }

        void RewardEnable(bool b, int type)
        {
            rewardEnable[type] = b;

            // Only the reward currently shown changes the button; the other reward's state is just
            // stored until that reward is opened.
            if (type == currentReward)
            {
                if (b) watchButtonText.text = LocalizationManager.Instance.GetByKey("031");

                watchButton.interactable = b;
            }
        }

        public void OpenCanvas(int type) //type 0 - монетки (шоп), 1 - здоровье
        {
            canvas.enabled = true;

            currentReward = type;
            watchButton.interactable = rewardEnable[type];

            // The game is paused only while the game canvas is enabled, and CloseCanvas checks the
            // same condition before resuming.
            if (CanvasMaster.Instance.gameCanvas.enabled)
            {
                Time.timeScale = 0;
            }

            for (int i = 0; i < rewardText.Length; i++)
            {
                if (i == type)
                {
                    rewardText[i].enabled = true;
                    rewardObject[i].SetActive(true);
                }
                else
                {
                    rewardText[i].enabled = false;
                    rewardObject[i].SetActive(false);
                }
            }
        }

        public void CloseCanvas()
        {
            canvas.enabled = false;

            if (CanvasMaster.Instance.gameCanvas.enabled)
            {
                Time.timeScale = 1;
            }
        }

        public void WatchAd()
        {
            if (Ads.RewardedAd())
            {
                GetReward();

                // The cooldown starts only when Ads.RewardedAd returns true; otherwise the screen
                // stays open and nothing changes.
                timer[currentReward] = delay;
                RewardEnable(false, currentReward);
                CloseCanvas();
            }
        }

        void GetReward()
        {
            if (currentReward == 0)
            {
                GameMaster.Instance.player.ChangeCoinsNumber(50);
                CanvasMaster.Instance.RefreshCoins();

                // Coins are added and the main coin display refreshed; the shop's cash text is
                // updated too if the shop is open.
                if (CanvasMaster.Instance.shopCanvas.enabled)
                {
                    CanvasMaster.Instance.shopCanvas.CashRefresh();
                }
            }
            else
            {
                GameMaster.Instance.player.Heal(10);
                CanvasMaster.Instance.RefreshStats();
            }
        }
    }
}
