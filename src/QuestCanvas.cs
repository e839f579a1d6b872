/*
 * Shows the quest list screen and the details of a chosen quest. OpenCanvas closes the master
 * canvas, disables its quest button and sorts the quest master's quests into active and done
 * lists. It then fills up to six panels, active quests first. CloseCanvas stops the tweens, clears
 * both lists and reopens the master canvas. QuestButton reads the same active list, so it only
 * gives results between OpenCanvas and CloseCanvas.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game3
{
    public class QuestCanvas : MonoBehaviour
    {
        /// <summary>
        /// Cached in Start from this object's Canvas component; enabling it shows the screen.
        /// </summary>
        Canvas canvas;

        public CanvasMaster canvasMaster;
        public QuestMaster questMaster;

        // UI

        public Image[] questPanels;
        public Text[] questNames;
        public GameObject[] doneImages;
        public Sprite[] questPanelSprite;

        public GameObject description;
        public Text questDescription;
        public Image[] rewardImage;
        public Text[] itemRewardCount;
        public Text coinRewardCount;
        public Text hpRewardCount;
        public Text xpRewardCount;
        /// <summary>
        /// Local positions for reward icons when one, two or three rewards are shown. pos1 is read
        /// at index 0, pos2 up to index 1 and pos3 up to index 2.
        /// </summary>
        public Vector3[] pos1;
        public Vector3[] pos2;
        public Vector3[] pos3;

        // Tweens

        public TweenObject[] tweens;

        // Quests count

        int cur;
        /// <summary>
        /// cur is the number of active quests, done the number of done quests, and all the number
        /// of panels filled, capped at 6.
        /// </summary>
        int done;
        int all;

        // Lists

        List<Quest> activeQuests = new List<Quest>();
        List<Quest> doneQuests = new List<Quest>();

        // Quests

        Quest currentQuest;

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
            //кнопку доступа выключаем
            canvasMaster.selectQuestButton.enabled = false;

            // Init runs on every opening, so the panels reflect the quest states at that moment.
            Init();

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

            // Init appends without clearing, so these clears keep a reopened screen from listing
            // each quest twice.
            activeQuests.Clear();
            doneQuests.Clear();
            // закрываем это canvas
            canvas.enabled = false;
            // открываем canvas master
            canvasMaster.Open();
        }

        void Init()
        {
            description.SetActive(false);

            // разбиваем квесты на активные и сделанные
            for (int i = questMaster.quests.Count - 1; i >= 0; i--)
            {
                // The list is walked from its end, so both lists hold quests in reverse
                // questMaster order. A quest with isActive set goes to the active list even if
                // isDone is also set. A quest with neither flag is left out.
                if (questMaster.quests[i].isActive)
                {
                    activeQuests.Add(questMaster.quests[i]);
                    continue;
                }
                else if (questMaster.quests[i].isDone)
                {
                    doneQuests.Add(questMaster.quests[i]);
                    continue;
                }
            }

            cur = activeQuests.Count;
            done = doneQuests.Count;
            all = cur + done;

            // Only six panels exist to fill. With 4 active and 5 done quests, panels 0 to 3 show
            // active quests and panels 4 and 5 show the first two done ones.
            if (all > 6) all = 6;

            for (int i = 0; i < all; i++)
            {
                if (i < cur)
                {
                    questPanels[i].gameObject.SetActive(true);
                    questNames[i].text = activeQuests[i].name;
                    questPanels[i].sprite = questPanelSprite[0];
                    doneImages[i].SetActive(false);
                }
                else if (i < done + cur)
                {
                    questPanels[i].gameObject.SetActive(true);
                    // From index cur on, i - cur indexes the done list: i = 5 with cur = 4 reads
                    // doneQuests[1].
                    questNames[i].text = doneQuests[i - cur].name;
                    doneImages[i].SetActive(true);
                    questPanels[i].sprite = questPanelSprite[1];
                }
            }
        }

        /// <summary>
        /// Handles a click on panel i; panels of done quests (i &gt;= cur) do nothing. Block, item
        /// and food rewards are packed into slots in that order, using rewards.Count as the next
        /// free slot. Coins, hp and xp then use fixed slots 2, 3 and 4.
        /// </summary>
        public void QuestButton(int i)
        {
            if (i < cur)
            {
                Quest q = activeQuests[i];
                // Включить панель описания
                description.SetActive(true);
                // Вставить текст
                questDescription.text = activeQuests[i].description;
                // Вставить награду

                List<Transform> rewards = new List<Transform>(); // лист положений наград

                // награда - блоки
                for (int j = 0; j < q.blockReward.Length; j++)
                {
                    // A zero count skips the entry without taking a slot, so filled slots stay
                    // contiguous. For example, block counts {0, 3} put the second block into slot
                    // 0.
                    if (q.blockRewardCount[j] > 0)
                    {
                        rewardImage[rewards.Count].gameObject.SetActive(true);
                        // GetCellInfo maps the reward type to its display info; only its sprite is
                        // used here.
                        rewardImage[rewards.Count].sprite = ItemMaster.Instance.GetCellInfo(q.blockReward[j]).sprite;
                        itemRewardCount[rewards.Count].text = q.blockRewardCount[j].ToString();
                        // The slot index is read before Add, so the transform added is the slot
                        // just filled.
                        rewards.Add(rewardImage[rewards.Count].transform);

                    }
                }
                // награда - вещи
                for (int j = 0; j < q.itemReward.Length; j++)
                {
                    if (q.itemRewardCount[j] > 0)
                    {
                        rewardImage[rewards.Count].gameObject.SetActive(true);
                        rewardImage[rewards.Count].sprite = ItemMaster.Instance.GetCellInfo(q.itemReward[j]).sprite;
                        itemRewardCount[rewards.Count].text = q.itemRewardCount[j].ToString();
                        rewards.Add(rewardImage[rewards.Count].transform);
                    }
                }
                // награда - еда
                for (int j = 0; j < q.foodReward.Length; j++)
                {
                    if (q.foodRewardCount[j] > 0)
                    {
                        rewardImage[rewards.Count].gameObject.SetActive(true);
                        rewardImage[rewards.Count].sprite = ItemMaster.Instance.GetCellInfo(q.foodReward[j]).sprite;
                        itemRewardCount[rewards.Count].text = q.foodRewardCount[j].ToString();
                        rewards.Add(rewardImage[rewards.Count].transform);
                    }
                }
                // Отключаем лишние слоты наград
                for (int j = 0; j < 2; j++)
                {
                    // Slots 0 and 1 are the item slots. Any of them not filled above is hidden, so
                    // an icon from a previously shown quest does not stay visible.
                    if (j >= rewards.Count)
                    {
                        rewardImage[j].gameObject.SetActive(false);
                    }
                }
                // награда - монеты
                if (q.coinRewardCount > 0)
                {
                    // Coins, hp and xp are each shown only for a positive count. They join rewards
                    // after the item icons, so they are placed last.
                    rewardImage[2].gameObject.SetActive(true);
                    coinRewardCount.text = q.coinRewardCount.ToString();
                    rewards.Add(rewardImage[2].transform);
                }
                else
                {
                    rewardImage[2].gameObject.SetActive(false);
                }

                // xp hp
                if (q.hpRewardCount > 0)
                {
                    rewardImage[3].gameObject.SetActive(true);
                    hpRewardCount.text = q.hpRewardCount.ToString();
                    rewards.Add(rewardImage[3].transform);
                }
                else
                {
                    rewardImage[3].gameObject.SetActive(false);
                }

                if (q.xpRewardCount > 0)
                {
                    rewardImage[4].gameObject.SetActive(true);
                    xpRewardCount.text = q.xpRewardCount.ToString();
                    rewards.Add(rewardImage[4].transform);
                }
                else
                {
                    rewardImage[4].gameObject.SetActive(false);
                }

                // позиции наград
                for (int j = 0; j < rewards.Count; j++)
                {
                    // The layout table is chosen by the total count. With one item and coins,
                    // rewards.Count is 2, so the item goes to pos2[0] and the coins to pos2[1].
                    // With four or more rewards no position is set, and the icons keep their
                    // previous places.
                    if (rewards.Count == 1)
                    {
                        rewards[j].localPosition = pos1[j];
                    }
                    else if (rewards.Count == 2)
                    {
                        rewards[j].localPosition = pos2[j];
                    }
                    else if (rewards.Count == 3)
                    {
                        rewards[j].localPosition = pos3[j];
                    }
                }
            }
        }
    }
}
