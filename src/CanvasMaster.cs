/*
 * Runs the in-game HUD and its pop-up panels as a scene singleton: coin, XP, health and satiety
 * readouts, a damage flash, the death screen, the animal-taming panel and the quest reward panel.
 * Visibility of the game canvas follows the flag returned by GameMaster.Instance.Pause(). Death
 * and Rise each call Pause once, as do Close and Open, so those calls come in pairs. Taming runs
 * through OpenTame, TameButton and TamePanelInit, then repeats TameFoodButtons and TameFeedButton
 * until the animal is fully tamed, with currentAnimal as the shared state. QuestComplete grants
 * the rewards at once and lays out their icons; the confirm button only hides the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game3{
public class CanvasMaster : MonoBehaviour {

    /// <summary>
    /// Set by the first Awake; a later instance leaves it in place.
    /// </summary>
    static CanvasMaster instance;
    public static CanvasMaster Instance { get{return instance;}}

    public Player player;

    [Header("Canvases")]
    public Canvas gameCanvas;
    public Canvas menuCanvas;
    public MapCanvas mapCanvas;
    public BackpackCanvas BPCanvas;
    public ShopCanvas shopCanvas;
    public SleepCanvas sleepCanvas;
    public QuestCanvas questCanvas;

    [Space(5)]
    [Header("Game")]
    public Text coinsText;
    public Text xpText;
    public Image hpFillImage;
    public Image satietyFillImage;
    public Image damageImage;
    public GameObject backpackButton;
    /// <summary>
    /// Guards Damage so that a hit during a running flash does not start a second coroutine.
    /// </summary>
    bool isDamaged;

    // MENU TWEENS
    public TweenObject[] menuTweens;

    //Death
    [Space(5)]
    [Header("Death")]
    public GameObject deathImage;
    public Button riseHereButton;
    public int risePrice = 50;

    //Tames
    [Space(5)]
    [Header("Tame")]
    public GameObject tameButton;
    public GameObject tamePanel;
    public GameObject tamedPanel;
    public Image tameFillImage;
    public Text tamePercentText;
    /// <summary>
    /// The animal offered for taming; null means no tame prompt is active. OpenTame ignores other
    /// animals while it is set.
    /// </summary>
    Animal currentAnimal;
    /// <summary>
    /// Filled by TamePanelInit. Indices 0 to 2 match tameFoodImages, tameFoodSelectImages and
    /// tameFoodCountText, so each of those needs at least three entries.
    /// </summary>
    FoodType[] tameFoods = new FoodType[3];
    public Button feedButton;
    public Image[] tameFoodImages;
    public Image[] tameFoodSelectImages;
    public Text[] tameFoodCountText;
    /// <summary>
    /// Index into tameFoods, chosen by TameFoodButtons and used by TameFeedButton.
    /// </summary>
    int currentTameFood;

    //Quests
    [Space(5)]
    [Header("Quests")]
    public GameObject questRewardPanel;
    public Text rewardText;
    public Image selectQuestButton;
    /// <summary>
    /// Slots 0 and 1 show block, item or food rewards, slot 2 coins, slot 3 health and slot 4 XP,
    /// so at least five entries are needed.
    /// </summary>
    public Image[] rewardImage;
    public Text[] itemRewardCount;
    public Text coinRewardCount;
    public Text hpRewardCount;
    public Text xpRewardCount;
    /// <summary>
    /// Local positions for the reward icons when one, two or three are shown, indexed by display
    /// order; each array needs as many entries as its count.
    /// </summary>
    public Vector3[] pos1;
    public Vector3[] pos2;
    public Vector3[] pos3;
    public Quest currentQuest;

    void Awake(){
        if (instance == null){
            instance = this;
        }
    }

    /// <summary>
    /// Pause runs after the assignment, and its returned flag sets the final visibility: the canvas
    /// shows only when Pause returns false.
    /// </summary>
    public void Open(){
        gameCanvas.enabled = true;
        Pause();
    }

    /// <summary>
    /// Called when a full-screen canvas opens. The Pause call pairs with the one in Open, and a
    /// pending tame prompt is dropped so it does not stay behind the other canvas.
    /// </summary>
    public void Close(){
        gameCanvas.enabled = false;
        Pause();
        if (currentAnimal != null){
            CloseTame();
        }
    }

    public void Pause(){
        // The return value is read as the paused state, so true hides the game canvas.
        gameCanvas.enabled = !GameMaster.Instance.Pause();
    }

    public void PauseButton(){

        // One flag drives both canvases, so after the call exactly one of game and menu is
        // enabled; menu tweens start on pause and stop on resume.
        bool b = GameMaster.Instance.Pause(); 
        gameCanvas.enabled = !b;
        menuCanvas.enabled = b;

        // MENU TWEENS
        if (b) {
            for (int i = 0; i < menuTweens.Length; i++) {
                menuTweens[i].Tween();
            }
        } else {
            for (int i = 0; i < menuTweens.Length; i++) {
                menuTweens[i].StopTween();
            }
        }
    }

    public void ReturnToMenu(){
        UnityEngine.SceneManagement.SceneManager.LoadScene("menu");
    }

    /// <summary>
    /// XP is shown with a prefix, so 120 becomes "XP:120"; the overload below reads the same values
    /// from player.
    /// </summary>
    public void RefreshCoins(int c, int xp){
        coinsText.text = c.ToString();
        xpText.text = "XP:" + xp.ToString();
    }

    public void RefreshCoins(){
        coinsText.text = player.GetCoins().ToString();
        xpText.text = "XP:" + player.xp.ToString();
    }

    public void RefreshStats(float hp, float satiety){
        // Fill is value over 10, so 10 fills the bar and hp 7 gives 0.7; fillAmount clamps
        // anything above 10 to a full bar.
        hpFillImage.fillAmount = hp/10; 
        satietyFillImage.fillAmount = satiety/10; 
    }

    public void RefreshStats(){
        hpFillImage.fillAmount = player.GetHp(); 
    }

    public void ReceiveDamage(){
        if (!isDamaged){
            StartCoroutine(Damage());
        }
    }

    /// <summary>
    /// Raises the alpha of damageImage by 1.5 per second up to 0.5, which takes about a third of a
    /// second, then lowers it by 3 per second to 0, which takes about a sixth. It advances one step
    /// per frame and keeps the image's other colour channels. isDamaged stays true throughout, so
    /// ReceiveDamage ignores hits until the fade ends.
    /// </summary>
    IEnumerator Damage(){
        isDamaged = true;
        Color dColor = new Color(0,0,1,0);
        do{
            yield return null;
            dColor = damageImage.color;
            dColor.a += Time.deltaTime*1.5f;
            damageImage.color = dColor;
        } while (dColor.a < 0.5f);

        // Snaps to exactly 0.5 because the last frame's step can overshoot it.
        dColor = damageImage.color;
        dColor.a = 0.5f;
        damageImage.color = dColor;

        do{
            yield return null;
            dColor = damageImage.color;
            dColor.a -= Time.deltaTime*3;
            damageImage.color = dColor;
        } while (dColor.a > 0);

        // Snaps to exactly 0 after the fade-out's last step goes below it.
        dColor = damageImage.color;
        dColor.a = 0;
        damageImage.color = dColor;

        isDamaged = false;
    }

    public void Death(){

        // Pauses the game; Rise makes the matching call when the player revives.
        GameMaster.Instance.Pause();
        deathImage.SetActive(true);

        // The rise-here button is enabled only when coins reach risePrice.
        riseHereButton.interactable = player.GetCoins() >= risePrice;
    }

    public void RiseHereButton(){
        // The result of ChangeCoinsNumber gates the revive, so a failed deduction leaves the death
        // screen up.
        if (player.ChangeCoinsNumber(-risePrice)){
            player.RiseHere();
            Rise();
        }
    }

    public void RiseInCampButton(){
        player.RiseInCamp();
        Rise();
    }

    /// <summary>
    /// Shared end of both revive buttons: hides the death screen and makes the second Pause call
    /// that pairs with the one in Death.
    /// </summary>
    void Rise(){
        deathImage.SetActive(false);
        GameMaster.Instance.Pause();
    }

    public void OpenMapCanvas(){
        mapCanvas.OpenCanvas();
    }

    public void OpenBPCanvas(){
        BPCanvas.OpenCanvas();
    }

    public void OpenShopCanvas(){
        shopCanvas.OpenCanvas();
    }

    /// <summary>
    /// Only one animal is tracked. A second OpenTame while one is set is ignored until CloseTame
    /// clears it.
    /// </summary>
    public void OpenTame(Animal animal){
        if (currentAnimal == null){
            currentAnimal = animal;
            tameButton.SetActive(true);
            tamedPanel.SetActive(false);   
        }
    }

    public void CloseTame(){
        currentAnimal = null;
        tameButton.SetActive(false);
        tamePanel.SetActive(false);
    }

    /// <summary>
    /// Swaps the prompt for the panel and fills it; OpenTame must have set currentAnimal first.
    /// </summary>
    public void TameButton(){
        tameButton.SetActive(false);
        tamePanel.SetActive(true);
        TamePanelInit();
    }

    void TamePanelInit(){
        tameFoods[0] = FoodType.apple;
        tameFoods[1] = FoodType.carrot;
        tameFoods[2] = FoodType.bread;
        // Foods with none in the backpack lose raycastTarget, so their image cannot be clicked.
        // Selection highlights clear, and feeding stays disabled until a food is picked again.
        for (int i = 0; i < 3; i++) {
            tameFoodImages[i].sprite = ItemMaster.Instance.GetCellInfo(tameFoods[i]).sprite;
            int count = BackPack.Instance.GetCount(tameFoods[i]);
            tameFoodCountText[i].text = count.ToString();
            if (count > 0){
                tameFoodImages[i].raycastTarget = true;
            } else {
                tameFoodImages[i].raycastTarget = false;
            }
            tameFoodSelectImages[i].enabled = false;
        }
        // tamePercent runs from 0 to 1; 0.5 shows as "50%" and fills half the bar.
        tamePercentText.text = (currentAnimal.tamePercent*100) + "%";
        tameFillImage.fillAmount = currentAnimal.tamePercent;

        feedButton.interactable = false;

    }

    /// <summary>
    /// f is 0 to 2 from the food buttons. Only that food's highlight is on, and feeding becomes
    /// clickable when the backpack holds that food.
    /// </summary>
    public void TameFoodButtons(int f){
        currentTameFood = f;
        for (int i = 0; i < 3; i++) {
            if (i == f){
                tameFoodSelectImages[i].enabled = true;
            } else {
                tameFoodSelectImages[i].enabled = false;
            }
        }

        if (BackPack.Instance.GetCount(tameFoods[f]) > 0){
            feedButton.interactable = true;
        }
    }

    public void TameFeedButton(){
        // Feeding happens only if one unit leaves the backpack. An exact comparison with 1 decides
        // what follows: below it the panel refreshes its counts and percentage, and at 1 the tamed
        // sequence runs.
        if (BackPack.Instance.RemoveFromInventory(tameFoods[currentTameFood])){
            currentAnimal.Eat();
            if (currentAnimal.tamePercent != 1){
                TamePanelInit();
            } else {
                StartCoroutine(PetIsTamed());
            }
        }
    }

    /// <summary>
    /// Tames the animal, then clears currentAnimal and hides the tame UI through CloseTame. The
    /// tamed notice shows for two seconds of scaled time.
    /// </summary>
    IEnumerator PetIsTamed(){
        currentAnimal.Tame();
        CloseTame();
        tamedPanel.SetActive(true);
        yield return new WaitForSeconds(2);
        tamedPanel.SetActive(false);
    }

    /// <summary>
    /// Rewards are granted here as they are shown. currentQuest stays set after the panel closes.
    /// </summary>
    public void QuestComplete(Quest quest){
        questRewardPanel.SetActive(true);
        currentQuest = quest;

        // Collects the transforms of shown icons in display order, for the layout step at the end.
        List<Transform> rList = new List<Transform>();

       // Block, item and food rewards append at rList.Count. Slots 0 and 1 hold these; a third
       // such reward would land in slot 2, the coin slot.
       for (int i = 0; i < currentQuest.blockReward.Length; i++) {
            if (currentQuest.blockRewardCount[i] > 0){
            
                rewardImage[rList.Count].gameObject.SetActive(true);
                rewardImage[rList.Count].sprite = ItemMaster.Instance.GetCellInfo(currentQuest.blockReward[i]).sprite;
                itemRewardCount[rList.Count].text = currentQuest.blockRewardCount[i].ToString();
                rList.Add(rewardImage[rList.Count].transform);
                BackPack.Instance.AddToInventory(currentQuest.blockReward[i], currentQuest.blockRewardCount[i]);
            }
        }

        for (int i = 0; i < currentQuest.itemReward.Length; i++) {
            if (currentQuest.itemRewardCount[i] > 0){
            
                rewardImage[rList.Count].gameObject.SetActive(true);
                rewardImage[rList.Count].sprite = ItemMaster.Instance.GetCellInfo(currentQuest.itemReward[i]).sprite;
                itemRewardCount[rList.Count].text = currentQuest.itemRewardCount[i].ToString();
                rList.Add(rewardImage[rList.Count].transform);
                BackPack.Instance.AddToInventory(currentQuest.itemReward[i], currentQuest.itemRewardCount[i]);
            }
        }

        for (int i = 0; i < currentQuest.foodReward.Length; i++) {
            if (currentQuest.foodRewardCount[i] > 0){
            
                rewardImage[rList.Count].gameObject.SetActive(true);
                rewardImage[rList.Count].sprite = ItemMaster.Instance.GetCellInfo(currentQuest.foodReward[i]).sprite;
                itemRewardCount[rList.Count].text = currentQuest.foodRewardCount[i].ToString();
                rList.Add(rewardImage[rList.Count].transform);
                BackPack.Instance.AddToInventory(currentQuest.foodReward[i], currentQuest.foodRewardCount[i]);
            }
        }

        // Hides item slots left unused; one block reward, for example, leaves slot 1 hidden.
        for (int i = 0; i < 2; i++) {
            if (i >= rList.Count){
                rewardImage[i].gameObject.SetActive(false);
            }
        }

        // Coin, health and XP rewards use the fixed slots 2 to 4 and are skipped at zero or below.
        if (currentQuest.coinRewardCount > 0){
            rewardImage[2].gameObject.SetActive(true);
            coinRewardCount.text = currentQuest.coinRewardCount.ToString();
            rList.Add(rewardImage[2].transform);
            player.ChangeCoinsNumber(currentQuest.coinRewardCount);
        } else {
            rewardImage[2].gameObject.SetActive(false);
        }

        if (currentQuest.hpRewardCount > 0){
            rewardImage[3].gameObject.SetActive(true);
            hpRewardCount.text = currentQuest.hpRewardCount.ToString();
            rList.Add(rewardImage[3].transform);
            player.Heal(currentQuest.hpRewardCount);
        } else {
            rewardImage[3].gameObject.SetActive(false);
        }

        if (currentQuest.xpRewardCount > 0){
            rewardImage[4].gameObject.SetActive(true);
            xpRewardCount.text = currentQuest.xpRewardCount.ToString();
            rList.Add(rewardImage[4].transform);
            player.GetXp(currentQuest.xpRewardCount);
        } else {
            rewardImage[4].gameObject.SetActive(false);
        }

        // Places icons by how many are shown. One block reward plus coins gives rList slots 0 and
        // 2, placed at pos2[0] and pos2[1]. With four or more icons no position is set, so they
        // keep their earlier places.
        for (int i = 0; i < rList.Count; i++) {
            if (rList.Count == 1){
                rList[i].localPosition = pos1[i];
            } else if (rList.Count == 2){
                rList[i].localPosition = pos2[i];
            } else if (rList.Count == 3){
                rList[i].localPosition = pos3[i];
            }
        }

    }

    /// <summary>
    /// Only hides the panel; QuestComplete already granted the rewards.
    /// </summary>
    public void ReceiveQuestRewardButton(){
        questRewardPanel.SetActive(false);
    }
}
}
