/*
 * Runs a linear quest chain. Quest data with parallel action, count and counter arrays is set in
 * the inspector, and game events arrive through DoAction. A matching action on an active quest
 * raises its counter. Once every counter reaches its count, the quest is announced, its side
 * effect runs and the next quest in the list becomes active. NewGame activates the first quest,
 * and GetData and SetData store the quest list along with the quest pickups still lying in the
 * scene.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game3{

    [System.Serializable]
    public class Quest{
        public string name;
        public bool isDone;
        public bool isActive;
        public Quests quest;
        public string description;

        /// <summary>
        /// action, count and counter are parallel arrays: entry j needs count[j] occurrences of
        /// action[j], tracked in counter[j].
        /// </summary>
        public Actions [] action;
        public int [] count;
        public int [] counter;
        
        public BlockType[]blockReward;
        public int[] blockRewardCount;
        public ItemType[]itemReward;
        public int[] itemRewardCount;
        public FoodType[]foodReward;
        public int[] foodRewardCount;
        public int hpRewardCount;
        public int coinRewardCount;
        public int xpRewardCount;
    }

    public class QuestMaster : MonoBehaviour
    {
        private static QuestMaster instance;
        public static QuestMaster Instance{
            get{ return instance;}
        }
        public List<Quest> quests;
        public List<PickUpQuestItem> items;
        public EndWorldTrigger endWorld;
        private void Awake() {
            if(instance == null){
                instance = this;
            }
        }

        void Start() {
            for (int i = 0; i < quests.Count; i++){
                // Keys join a prefix with the list index: quest 3 reads keys 203 and 253, and
                // quest 12 reads 2012 and 2512.
                quests[i].name = LocalizationManager.Instance.GetByKey("20" + i.ToString());
                quests[i].description = LocalizationManager.Instance.GetByKey("25" + i.ToString());
            }
        }

        public void DoAction(Actions a){
            for (int i = 0; i < quests.Count; i++){
                if (quests[i].isActive){
                    for (int j = 0; j < quests[i].action.Length; j++){
                        // Every matching entry is counted, so an action listed twice in one quest
                        // raises both counters; inactive quests ignore the action.
                        if (a == quests[i].action[j]){
                            quests[i].counter[j]++;
                            if (CheckDone(i)){
                                QuestCompleted(i);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A quest is done when no counter is below its target. With counts 3 and 1, counters 3 and
        /// 2 pass, while counters 2 and 2 fail.
        /// </summary>
        private bool CheckDone(int i){
            for (int j = 0; j < quests[i].action.Length; j++){
                if (quests[i].count[j] > quests[i].counter[j]){
                    return false;
                }
            }
            return true;
        }
        private void AddQuest(int i){
            // An index past the end of the list does nothing, so finishing the last quest
            // activates no other.
            if (i < quests.Count){
                quests[i].isActive = true;
                CanvasMaster.Instance.selectQuestButton.enabled = true;
            }
        }

        private void QuestCompleted(int i){
            CanvasMaster.Instance.QuestComplete(quests[i]);
            QuestDoneActions(quests[i].quest);
            // Score1000XP ends the chain; for any other quest, the next one in list order becomes
            // active.
            if(quests[i].quest != Quests.Score1000XP)AddQuest(i + 1);
            quests[i].isActive = false;
            quests[i].isDone = true;
        }

        public void NewGame(){
            AddQuest(0);
        }
        /// <summary>
        /// PickUpBackpack shows the backpack button, SetUpTent marks the tent as built,
        /// Score1000XP opens the world's end, and any other quest does nothing.
        /// </summary>
        private void QuestDoneActions(Quests q){
            if(q == Quests.PickUpBackpack){
                CanvasMaster.Instance.backpackButton.SetActive(true);
            }
            else if(q == Quests.SetUpTent){
                GameMaster.Instance.TentWasBuild();
            }
            else if(q == Quests.Score1000XP){
                endWorld.OpenPath(true);
            }
        }

        /// <summary>
        /// A quest turns inactive as it finishes, so active and done quests are counted separately.
        /// </summary>
        public int ActiveCount(){
            int a = 0;
            for (int i = 0; i < quests.Count; i++){
                if(quests[i].isActive){
                    a++;
                }
            }
            return a;
        }
        public int DoneCount(){
            int a = 0;
            for (int i = 0; i < quests.Count; i++){
                if(quests[i].isDone){
                    a++;
                }
            }
            return a;
        }

        /// <summary>
        /// Returns the first listed pickup for the given item, or null when none is listed.
        /// </summary>
        private PickUpQuestItem GetItemPrefab(QuestItem item){
            for (int i = 0; i < items.Count; i++){
                if (item == items[i].item){
                    return items[i];
                }
            }
            return null;
        }

        public QuestsData GetData(){
            QuestsData d = new QuestsData();
            d.quests = quests;
            // Only pickups still in the scene are recorded, so collected ones stay gone after
            // loading.
            PickUpQuestItem [] pickUps = FindObjectsOfType<PickUpQuestItem>();
            for (int i = 0; i < pickUps.Length; i++){
                d.items.Add(pickUps[i].item);
            }
            return d;
        }
        /// <summary>
        /// Pickups are respawned at their prefab's own position. The side effects of finished
        /// quests are replayed because they are not stored in the save. Names and descriptions
        /// are looked up again, since the save holds them in the language it was made in.
        /// </summary>
        public void SetData(QuestsData qd){
            quests = qd.quests;
            Start();
            for (int i = 0; i < qd.items.Count; i++){
                PickUpQuestItem pq = GetItemPrefab(qd.items[i]);
                Instantiate(pq, pq.transform.position, pq.transform.rotation);
            }
            // List positions 0, 1 and 8 must hold the backpack, tent and 1000 XP quests for this
            // replay to match.
            if(quests[0].isDone) QuestDoneActions(Quests.PickUpBackpack);
            if(quests[1].isDone) QuestDoneActions(Quests.SetUpTent);
            if(quests[8].isDone) QuestDoneActions(Quests.Score1000XP);
        }
    }
}
