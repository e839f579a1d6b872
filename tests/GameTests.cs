/*
 * Checks the game scene end to end: a new game, pausing and going back to the menu, and saving
 * then loading. Each test begins with World.NewGame, which clears the prefs and loads the game
 * scene. It then drives the singletons (QuestMaster, CanvasMaster, BackPack, SaveMaster) directly,
 * or moves the player into triggers and advances time with Engine. Tests that load a save read
 * QuestMaster.Instance and GameMaster.Instance again afterwards, because the loaded scene replaces
 * the objects held before. GameTest's Dispose fails any test during which an engine message or
 * coroutine threw.
 */
using System.Linq;
using Game3;
using UnityEngine;
using Xunit;

public class GameTests : GameTest
{
    [Fact]
    public void NewGameStartsTheFirstQuestWithThePickedMeshAtTen()
    {
        // Pick 2 selects the kid mesh. The clock starts at hour 10, and the start environment is
        // present in a game that was not loaded from a save.
        Player player = World.NewGame(2);
        Assert.True(QuestMaster.Instance.quests[0].isActive);
        Assert.Equal(1, QuestMaster.Instance.ActiveCount());
        Assert.True(CanvasMaster.Instance.selectQuestButton.enabled);
        Assert.True(player.kidMesh.activeSelf);
        Assert.False(player.girlMesh.activeSelf);
        Assert.Equal(Skins.kid, player.skin);
        Assert.Equal("0", CanvasMaster.Instance.coinsText.text);
        Assert.Equal("XP:0", CanvasMaster.Instance.xpText.text);
        Assert.Equal(10, WorldMaster.Instance.GetHour());
        Assert.True(GameMaster.Instance.startEnvironment != null);
    }

    [Fact]
    public void PauseStopsTimeShowsTheMenuAndSavesThenResumes()
    {
        World.NewGame();
        CanvasMaster canvas = CanvasMaster.Instance;
        canvas.PauseButton();
        // Pausing sets the time scale to 0, yet the test expects the menu tween to reach full
        // scale within one second of Engine.Run.
        Assert.Equal(0, Time.timeScale);
        Assert.True(canvas.menuCanvas.enabled);
        Assert.False(canvas.gameCanvas.enabled);
        Assert.True(SaveMaster.WasSaved());
        Engine.Run(1);
        Assert.Equal(1f, canvas.menuTweens[0].transform.localScale.x, 2);
        canvas.PauseButton();
        Assert.Equal(1, Time.timeScale);
        Assert.False(canvas.menuCanvas.enabled);
        Assert.True(canvas.gameCanvas.enabled);

        // ReturnToMenu needs one more frame before the menu scene is present and the game's
        // GameMaster is gone.
        canvas.ReturnToMenu();
        Engine.Step(0.02f);
        Assert.NotNull(Object.FindObjectOfType<MainMenuCanvases>());
        Assert.True(GameMaster.Instance == null);
    }

    [Fact]
    public void SaveAndLoadRestoreThePlayerPackPetsBuildsQuestsAndChests()
    {
        Player player = World.NewGame();
        QuestMaster.Instance.DoAction(Actions.pickUpBackPack);
        player.transform.position = new Vector3(5, 1, -5);
        // Expected totals after loading: the 30 coins added here plus the first quest's 10-coin
        // reward give 40. XP also reads 40, matching the coin-charge test, where adding 10 coins
        // shows XP:10. HP 10 − 3 = 7 shows as a 0.7 fill.
        player.ChangeCoinsNumber(30);
        player.GetDamage(3);
        BackPack.Instance.AddToInventory(ItemType.pickaxe, 1);
        BackPack.Instance.AddToInventory(BlockType.stone, 2);
        player.weaponMaster.ChangeWeapon(ItemType.pickaxe);
        // Taming the second animal makes it the only saved pet, a sheep, and the loaded scene is
        // expected to hold four animals in all.
        Object.FindObjectsOfType<Animal>()[1].Tame();
        // The frame step lets the placed stone block start before the save, so that it is part of
        // the saved data.
        Object.Instantiate(BuildMaster.Instance.blockInfo[2].prefab, new Vector3(7, 0, -7), Quaternion.identity);
        Engine.Step(0.02f);
        // Sending OnApplicationPause alone is enough to make the game write its save.
        Engine.Send("OnApplicationPause", true);
        Assert.True(SaveMaster.WasSaved());

        World.Load("game");
        player = GameMaster.Instance.player;
        Assert.Equal(new Vector3(5, 1, -5), player.transform.position);
        Assert.Equal(40, player.GetCoins());
        Assert.Equal(40, player.xp);
        Assert.Equal(7, player.GetHp());
        Assert.Equal(0.7f, CanvasMaster.Instance.hpFillImage.fillAmount, 3);
        Assert.Equal(ItemType.pickaxe, player.weaponMaster.currentWeapon.type);
        Assert.Equal(1, BackPack.Instance.GetCount(ItemType.tent));
        Assert.Equal(2, BackPack.Instance.GetCount(BlockType.stone));
        Assert.Single(PetMaster.Instance.GetData().data);
        Assert.Equal(PetType.sheep, PetMaster.Instance.GetData().data[0].type);
        Assert.Equal(4, Object.FindObjectsOfType<Animal>().Length);
        BuildBlock block = Assert.Single(Object.FindObjectsOfType<BuildBlock>());
        Assert.Equal(BlockType.stone, block.type);
        Assert.True(QuestMaster.Instance.quests[0].isDone);
        Assert.True(QuestMaster.Instance.quests[1].isActive);
        Assert.True(CanvasMaster.Instance.backpackButton.activeSelf);
        // After a load the start environment is absent, while the quest pickup and the chest are
        // back at (0, 0, 3) and (3, 0, 3).
        Assert.True(GameMaster.Instance.startEnvironment == null);
        Assert.Equal(new Vector3(0, 0, 3), Assert.Single(Object.FindObjectsOfType<PickUpQuestItem>()).transform.position);
        Assert.Equal(new Vector3(3, 0, 3), Assert.Single(Object.FindObjectsOfType<Chest>()).transform.position);
    }

    [Fact]
    public void ALoadedGameNamesItsQuestsInTheLanguageChosenBeforeTheSave()
    {
        World.NewGame();
        LocalizationManager lm = LocalizationManager.Instance;
        try
        {
            // The language is switched before saving. The finally block restores English so that
            // later tests read English texts.
            lm.ChangeLanguage(enumLang.Russian);
            SaveMaster.Save();
            World.Load("game");
            Assert.Equal("Подними рюкзак", QuestMaster.Instance.quests[0].name);
            Assert.Equal(lm.GetByKey("250"), QuestMaster.Instance.quests[0].description);
        }
        finally
        {
            lm.ChangeLanguage(enumLang.English);
        }
    }

    [Fact]
    public void AnOpenedChestAndAPickedBackpackStayGoneAfterLoading()
    {
        World.NewGame();
        // The player is placed on the chest's spot and then on the backpack's, with a frame step
        // after each so the triggers fire. The backpack pickup finishes quest 0.
        World.Walk(3, 3);
        Engine.Step(0.02f);
        World.Walk(0, 3);
        Engine.Step(0.02f);
        Assert.True(QuestMaster.Instance.quests[0].isDone);
        SaveMaster.Save();
        World.Load("game");
        Assert.Empty(Object.FindObjectsOfType<Chest>());
        Assert.Empty(Object.FindObjectsOfType<PickUpQuestItem>());
    }

    [Fact]
    public void FinishingScore1000XpOpensTheWorldsEndAlsoAfterLoading()
    {
        Player player = World.NewGame();
        QuestMaster quests = QuestMaster.Instance;
        // Quests 0 to 7 are forced done and quest 8 is made the only active one, so 1000 XP
        // completes it.
        for (int i = 0; i < 8; i++)
        {
            quests.quests[i].isActive = false;
            quests.quests[i].isDone = true;
        }
        quests.quests[8].isActive = true;
        EndWorldTrigger gate = quests.endWorld;
        Assert.True(gate.coll.enabled);
        Assert.False(gate.target.gameObject.activeSelf);

        // Completing the last quest leaves no active quest and opens the world's end: its collider
        // turns off and its target appears. 0.6 s later the target is listed in
        // GameMaster.targets.
        player.GetXp(1000);
        Assert.True(quests.quests[8].isDone);
        Assert.Equal(0, quests.ActiveCount());
        Assert.False(gate.coll.enabled);
        Assert.True(gate.target.gameObject.activeSelf);
        Engine.Run(0.6f);
        Assert.Contains(gate.target, GameMaster.Instance.targets);

        // The gate must stay open after loading, so its state is read from the new QuestMaster's
        // endWorld.
        SaveMaster.Save();
        World.Load("game");
        gate = QuestMaster.Instance.endWorld;
        Assert.False(gate.coll.enabled);
        Assert.True(gate.target.gameObject.activeSelf);
    }
}
