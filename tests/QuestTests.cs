/*
 * Checks quests: their rewards, how actions count toward them, the quest screen, and the pickups,
 * chest and wheat around them. QuestMaster.DoAction advances only the active quests. When a quest
 * completes, its rewards go to the pack, coins and HP, the reward panel lays out the reward icons,
 * and the next quest becomes active. Some tests drive quests through DoAction, others by moving
 * the player into trigger objects and stepping frames so the triggers fire.
 */
using System.Linq;
using Game3;
using UnityEngine;
using Xunit;

public class QuestTests : GameTest
{
    [Fact]
    public void AFinishedQuestGrantsItsRewardsAndStartsTheNext()
    {
        Player player = World.NewGame();
        QuestMaster quests = QuestMaster.Instance;
        CanvasMaster canvas = CanvasMaster.Instance;

        // Quest 0 rewards one tent and 10 coins. With these two rewards, image 0 is on, image 1 is
        // off, and rewardImage[2] sits at pos2[1].
        quests.DoAction(Actions.pickUpBackPack);
        Assert.True(quests.quests[0].isDone);
        Assert.False(quests.quests[0].isActive);
        Assert.True(quests.quests[1].isActive);
        Assert.True(canvas.questRewardPanel.activeSelf);
        Assert.True(canvas.rewardImage[0].gameObject.activeSelf);
        Assert.False(canvas.rewardImage[1].gameObject.activeSelf);
        Assert.Equal("1", canvas.itemRewardCount[0].text);
        Assert.Equal("10", canvas.coinRewardCount.text);
        Assert.Equal(canvas.pos2[1], canvas.rewardImage[2].transform.localPosition);
        Assert.Equal(1, BackPack.Instance.GetCount(ItemType.tent));
        Assert.Equal(10, player.GetCoins());
        // The backpack button appears once the backpack quest is done, and the receive button
        // hides the reward panel.
        Assert.True(canvas.backpackButton.activeSelf);
        canvas.ReceiveQuestRewardButton();
        Assert.False(canvas.questRewardPanel.activeSelf);

        // Placing the tent finishes quest 1, sets haveTent, and brings XP to 30.
        quests.DoAction(Actions.placeTent);
        Assert.True(GameMaster.Instance.haveTent);
        Assert.Equal(30, player.xp);
    }

    [Fact]
    public void OnlyActiveQuestsCountAndEveryActionOfAQuestIsNeeded()
    {
        World.NewGame();
        QuestMaster quests = QuestMaster.Instance;
        // Quest 6 is not active yet, so mining a tree leaves its counter at 0.
        quests.DoAction(Actions.mineTree);
        Assert.Equal(0, quests.quests[6].counter[0]);

        quests.quests[0].isActive = false;
        quests.quests[6].isActive = true;
        // Two trees are not enough; quest 6 also needs a stone. It then completes, starts quest 7
        // and gives 2 carrots and 2 bread. With three rewards, rewardImage[2] uses pos3[2].
        quests.DoAction(Actions.mineTree);
        quests.DoAction(Actions.mineTree);
        Assert.False(quests.quests[6].isDone);
        quests.DoAction(Actions.mineStone);
        Assert.True(quests.quests[6].isDone);
        Assert.True(quests.quests[7].isActive);
        Assert.Equal(2, BackPack.Instance.GetCount(FoodType.carrot));
        Assert.Equal(2, BackPack.Instance.GetCount(FoodType.bread));
        Assert.Equal(CanvasMaster.Instance.pos3[2], CanvasMaster.Instance.rewardImage[2].transform.localPosition);
    }

    [Fact]
    public void QuestScreenListsActiveThenDoneQuestsAndDescribesActiveOnes()
    {
        World.NewGame();
        QuestMaster quests = QuestMaster.Instance;
        quests.DoAction(Actions.pickUpBackPack);
        quests.DoAction(Actions.placeTent);
        QuestCanvas screen = CanvasMaster.Instance.questCanvas;

        // After two finished quests the list shows the active quest 2 first, then the done quests
        // with the newest first. Each done quest has its done image and questPanelSprite[1], and
        // the fourth panel stays hidden.
        screen.OpenCanvas();
        Assert.True(screen.GetComponent<Canvas>().enabled);
        Assert.False(CanvasMaster.Instance.selectQuestButton.enabled);
        Assert.Equal("Sleep in the tent", screen.questNames[0].text);
        Assert.False(screen.doneImages[0].activeSelf);
        Assert.Equal("Set up the tent", screen.questNames[1].text);
        Assert.Equal("Pick up the backpack", screen.questNames[2].text);
        Assert.True(screen.doneImages[2].activeSelf);
        Assert.Equal(screen.questPanelSprite[1], screen.questPanels[2].sprite);
        Assert.False(screen.questPanels[3].gameObject.activeSelf);

        // Button 1 is a done quest and shows no description. Button 0 shows quest 2's description,
        // with 5 HP and 2 of its item reward.
        screen.QuestButton(1);
        Assert.False(screen.description.activeSelf);
        screen.QuestButton(0);
        Assert.True(screen.description.activeSelf);
        Assert.Equal(quests.quests[2].description, screen.questDescription.text);
        Assert.True(screen.rewardImage[3].gameObject.activeSelf);
        Assert.Equal("5", screen.hpRewardCount.text);
        Assert.Equal("2", screen.itemRewardCount[0].text);
        // A block reward after one of none takes the first slot.
        quests.quests[2].blockReward = new[] { BlockType.plank, BlockType.stone };
        quests.quests[2].blockRewardCount = new[] { 0, 3 };
        // The plank's count of 0 is skipped, so stone's 3 takes slot 0 and the existing item count
        // of 2 moves to slot 1.
        screen.QuestButton(0);
        Assert.True(screen.rewardImage[0].gameObject.activeSelf);
        Assert.Equal("3", screen.itemRewardCount[0].text);
        Assert.True(screen.rewardImage[1].gameObject.activeSelf);
        Assert.Equal("2", screen.itemRewardCount[1].text);

        // Closing brings back the game canvas and a time scale of 1.
        screen.CloseCanvas();
        Assert.True(CanvasMaster.Instance.gameCanvas.enabled);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void WalkingIntoPickUpsCollectsThem()
    {
        Player player = World.NewGame();
        PickUpQuestItem backpack = Object.FindObjectOfType<PickUpQuestItem>();
        // Walking onto the backpack at (0, 3) completes quest 0 and destroys the pickup within a
        // frame.
        World.Walk(0, 3);
        Engine.Step(0.02f);
        Assert.True(QuestMaster.Instance.quests[0].isDone);
        Assert.True(backpack == null);

        // The apple at (−4, 4) enters the pack at once. Its PickUpMesh lingers and is gone after
        // 0.5 s, leaving two other PickUpItems.
        World.Walk(-4, 4);
        Engine.Step(0.02f);
        Assert.Equal(1, BackPack.Instance.GetCount(FoodType.apple));
        Assert.Single(Object.FindObjectsOfType<PickUpMesh>());
        Engine.Run(0.5f);
        Assert.Empty(Object.FindObjectsOfType<PickUpMesh>());
        Assert.Equal(2, Object.FindObjectsOfType<PickUpItem>().Length);

        Chest chest = Object.FindObjectOfType<Chest>();
        // The player enters the chest's spot, steps out to (0, 0), and comes back. After 2.5 s the
        // coins read 30, 10 of them from quest 0, and the chest shows its light and turns
        // inactive. It is destroyed 0.6 s later.
        World.Walk(3, 3);
        Engine.Step(0.02f);
        World.Walk(0, 0);
        Engine.Step(0.02f);
        World.Walk(3, 3);
        Engine.Run(2.5f);
        Assert.Equal(30, player.GetCoins());
        Assert.True(chest.coinLight.enabled);
        Assert.False(chest.active);
        Engine.Run(0.6f);
        Assert.True(chest == null);
    }

    [Fact]
    public void WheatRipensInAMinuteGivesBreadAndGrowsAgain()
    {
        World.NewGame();
        // itemInfo[4] gives a Wheat, and the player stands on it at (0, −7).
        Wheat wheat = Object.Instantiate(BuildMaster.Instance.itemInfo[4].prefab, new Vector3(0, 0, -7), Quaternion.identity).GetComponent<Wheat>();
        World.Walk(0, -7);
        // Time advances in 0.5 s steps. At 59.5 s there is no bread and the trigger is off. By 61
        // s one bread is collected, the trigger is off again and mesh 0 is back on material 0. A
        // further 61 s gives a second bread.
        Engine.Run(59.5f, 0.5f);
        Assert.False(wheat.trigger.enabled);
        Assert.Equal(0, BackPack.Instance.GetCount(FoodType.bread));
        Engine.Run(1.5f, 0.5f);
        Assert.Equal(1, BackPack.Instance.GetCount(FoodType.bread));
        Assert.False(wheat.trigger.enabled);
        Assert.Equal(wheat.materials[0], wheat.meshes[0].material);
        Engine.Run(61, 0.5f);
        Assert.Equal(2, BackPack.Instance.GetCount(FoodType.bread));
    }
}
