/*
 * Checks the backpack screen, building from the backpack, taking built objects back, the shop and
 * coin charges. Tests fill BackPack with AddToInventory or SetData, open a canvas through
 * CanvasMaster, and press its buttons in the order a player would: pick a pack, pick a cell, then
 * use or delete. In these tests pack 0 holds blocks, pack 1 items and pack 2 food. Building runs
 * through BuildMaster. StartBuilding creates one BuildCheck preview, time must pass for it to
 * settle on the aimed spot, and BuildButton places the block and spends one from the pack.
 */
using System.Linq;
using Game3;
using UnityEngine;
using Xunit;

public class InventoryTests : GameTest
{
    [Fact]
    public void BackpackShowsPacksAndEatsFood()
    {
        Player player = World.NewGame();
        // Quest 3 is made the active quest so that eating counts toward it.
        QuestMaster.Instance.quests[0].isActive = false;
        QuestMaster.Instance.quests[3].isActive = true;
        BackPack.Instance.AddToInventory(BlockType.plank, 3);
        BackPack.Instance.AddToInventory(FoodType.apple, 2);
        // HP becomes 10 − 6 = 4, leaving room for the apple's healing to show.
        player.GetDamage(6);
        CanvasMaster canvas = CanvasMaster.Instance;
        BackpackCanvas bp = canvas.BPCanvas;

        // Opening the backpack pauses time and hides the game canvas. With a single plank stack,
        // cell 1 is not interactable.
        canvas.OpenBPCanvas();
        Assert.True(bp.GetComponent<Canvas>().enabled);
        Assert.False(canvas.gameCanvas.enabled);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("Plank", bp.itemName[0].text);
        Assert.Equal("3", bp.countText[0].text);
        Assert.False(bp.buttonCell[1].interactable);
        Assert.True(bp.packOutline[0].enabled);

        // Switching to the food pack moves the outline to pack 2 and shows the apple in cell 0.
        bp.PackButton(2);
        Assert.True(bp.packOutline[2].enabled);
        Assert.Equal("Apple", bp.itemName[0].text);
        bp.CellButton(0);
        Assert.True(bp.selImages[0].enabled);
        Assert.True(bp.useButton.activeSelf);
        // Using the apple raises HP from 4 to 8, spends one of the two apples and adds 1 to quest
        // 3's first counter. The use button hides afterwards.
        bp.UseButton();
        Assert.Equal(8, player.GetHp());
        Assert.Equal(1, BackPack.Instance.GetCount(FoodType.apple));
        Assert.Equal(1, QuestMaster.Instance.quests[3].counter[0]);
        Assert.False(bp.useButton.activeSelf);

        // Closing brings back the game canvas and a time scale of 1.
        bp.CloseCanvas();
        Assert.False(bp.GetComponent<Canvas>().enabled);
        Assert.True(canvas.gameCanvas.enabled);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void BackpackUsesBlocksAndItemsDeletesAndPages()
    {
        Player player = World.NewGame();
        BackPack pack = BackPack.Instance;
        pack.AddToInventory(ItemType.sword_steel, 1);
        pack.AddToInventory(ItemType.fence, 2);
        pack.AddToInventory(BlockType.glass, 1);
        BackpackCanvas bp = CanvasMaster.Instance.BPCanvas;

        CanvasMaster.Instance.OpenBPCanvas();
        // Three kinds of goods fit on one page, so neither paging button shows.
        Assert.False(bp.leftButton.activeSelf);
        Assert.False(bp.rightButton.activeSelf);
        // Cell 0 of the block pack is glass. Using a block starts building and closes the
        // backpack, and CancelButton leaves build mode.
        bp.CellButton(0);
        bp.UseButton();
        Assert.True(BuildMaster.Instance.buildUI.activeSelf);
        Assert.False(bp.GetComponent<Canvas>().enabled);
        BuildMaster.Instance.CancelButton();
        Assert.False(BuildMaster.Instance.buildUI.activeSelf);

        CanvasMaster.Instance.OpenBPCanvas();
        bp.PackButton(1);
        bp.CellButton(0);
        bp.UseButton();
        // Using the sword equips it without spending it: the pack still holds one.
        Assert.Equal(ItemType.sword_steel, player.weaponMaster.currentWeapon.type);
        Assert.Equal(1, pack.GetCount(ItemType.sword_steel));

        CanvasMaster.Instance.OpenBPCanvas();
        bp.PackButton(1);
        bp.CellButton(1);
        // Deleting the fence cell removes one unit, 2 to 1, and hides the delete button.
        bp.DeleteButton();
        Assert.Equal(1, pack.GetCount(ItemType.fence));
        Assert.False(bp.delButton.activeSelf);
        bp.CloseCanvas();

        // Nine cells, loaded past the 8-cell limit, fill a second page.
        pack.SetData(new BackPackData
        {
            foodPack = Enumerable.Range(0, 9).Select(i => new BackPackFoodCell((FoodType)(i % 8), 1)).ToList()
        });
        CanvasMaster.Instance.OpenBPCanvas();
        bp.PackButton(2);
        // On the first of the two pages, leftButton is the one shown.
        Assert.True(bp.leftButton.activeSelf);
        bp.CellButton(3);
        // Turning the page clears the selected cell, so the use button hides. The second page
        // holds only the ninth cell, of type (FoodType)(8 % 8), which is shown as Apple.
        bp.PageButton(1);
        Assert.False(bp.leftButton.activeSelf);
        Assert.True(bp.rightButton.activeSelf);
        Assert.False(bp.useButton.activeSelf);
        Assert.True(bp.buttonCell[0].interactable);
        Assert.False(bp.buttonCell[1].interactable);
        Assert.Equal("Apple", bp.itemName[0].text);
    }

    /// <summary>
    /// Single throws unless exactly one build preview exists, so every call also checks that no
    /// second preview is live.
    /// </summary>
    static BuildCheck Preview() => Object.FindObjectsOfType<BuildCheck>().Single();

    [Fact]
    public void BuildingPlacesSnappedBlocksUntilNoneAreLeft()
    {
        World.NewGame();
        // Standing at (0, −10) and facing +z, the aim meets the ground at (0, 0, −7) after a tenth
        // of a second.
        World.Walk(0, -10);
        QuestMaster.Instance.quests[4].isActive = true;
        BackPack.Instance.AddToInventory(BlockType.plank, 2);
        BuildMaster build = BuildMaster.Instance;

        build.StartBuilding(BlockType.plank);
        Assert.True(build.buildUI.activeSelf);
        Engine.Run(0.1f);
        Assert.Equal(new Vector3(0, 0, -7), Preview().transform.position);
        Assert.True(build.buildButton.interactable);
        // RotateButton(true) turns the block by 90 degrees about y. Placing it spends one of the
        // two planks and adds 1 to quest 4's first counter.
        build.RotateButton(true);
        build.BuildButton();
        Engine.Step(0.02f);
        BuildBlock placed = Object.FindObjectsOfType<BuildBlock>().Single();
        Assert.Equal(new Vector3(0, 0, -7), placed.transform.position);
        Assert.Equal(90f, placed.transform.eulerAngles.y, 1);
        Assert.Equal(1, BackPack.Instance.GetCount(BlockType.plank));
        Assert.Equal(1, QuestMaster.Instance.quests[4].counter[0]);

        // The aim now meets the placed block's front face: the preview goes in front of it.
        Engine.Run(0.3f);
        Assert.Equal(new Vector3(0, 0, -8), Preview().transform.position);
        Assert.True(build.buildButton.interactable);
        // The second build spends the last plank, which closes the build UI and removes the
        // preview.
        build.BuildButton();
        Engine.Step(0.02f);
        Assert.Equal(2, Object.FindObjectsOfType<BuildBlock>().Length);
        Assert.Equal(0, BackPack.Instance.GetCount(BlockType.plank));
        Assert.False(build.buildUI.activeSelf);
        Assert.Empty(Object.FindObjectsOfType<BuildCheck>());
    }

    [Fact]
    public void BuildButtonIsOffForItemsOnWallsAndForTheTentOffTheGround()
    {
        World.NewGame();
        BuildMaster build = BuildMaster.Instance;
        // The block from blockInfo[1] is put on the spot the player aims at from (0, −10), so the
        // camera pitch below decides whether the aim hits its top or its front.
        Object.Instantiate(build.blockInfo[1].prefab, new Vector3(0, 0, -7), Quaternion.identity);
        World.Walk(0, -10);

        // Aimed at the block's top: the fence fits, the tent doesn't.
        Camera.main.transform.localRotation = Quaternion.Euler(4, 0, 0);
        Assert.False(Fits(ItemType.tent));
        Assert.True(Fits(ItemType.fence));

        // Aimed at the block's front face: no item fits.
        Camera.main.transform.localRotation = Quaternion.Euler(20, 0, 0);
        Assert.False(Fits(ItemType.fence));
    }

    /// <summary>
    /// Starts building the item, waits 0.3 s for the preview to settle, reads whether BuildButton
    /// is enabled, and cancels. This leaves no preview or build UI behind for the next check.
    /// </summary>
    static bool Fits(ItemType type)
    {
        BuildMaster.Instance.StartBuilding(type);
        Engine.Run(0.3f);
        bool fits = BuildMaster.Instance.buildButton.interactable;
        BuildMaster.Instance.CancelButton();
        return fits;
    }

    [Fact]
    public void LookingAtABuiltObjectOffersToTakeItBack()
    {
        World.NewGame();
        BuildMaster build = BuildMaster.Instance;
        // blockInfo[6] yields a BuildBlock that goes back into the pack as a brick when taken.
        BuildBlock block = Object.Instantiate(build.blockInfo[6].prefab, new Vector3(0, 0, -7), Quaternion.identity).GetComponent<BuildBlock>();
        Detector detector = Object.FindObjectOfType<Detector>();
        // From four units away the take button stays hidden. From two units it shows and the
        // block's select object lights up.
        World.Walk(0, -11);
        World.Look(new Vector3(0, 0.5f, -7));
        Engine.Run(0.2f);
        Assert.False(detector.takeButton.activeSelf);

        World.Walk(0, -9);
        World.Look(new Vector3(0, 0.5f, -7));
        Engine.Run(0.2f);
        Assert.True(detector.takeButton.activeSelf);
        Assert.True(block.select.activeSelf);
        // Take destroys the block after a frame and adds one brick. The button hides again once
        // the detector has run for a while.
        detector.Take();
        Engine.Step(0.02f);
        Assert.True(block == null);
        Assert.Equal(1, BackPack.Instance.GetCount(BlockType.brick));
        Engine.Run(0.2f);
        Assert.False(detector.takeButton.activeSelf);
    }

    [Fact]
    public void ShopSellsOneUnitWhenCoinsSuffice()
    {
        Player player = World.NewGame();
        // With 25 coins, buying sand from cell 3 costs 20, leaving 5, and the shop's cash text
        // updates at once.
        player.ChangeCoinsNumber(25);
        ShopCanvas shop = CanvasMaster.Instance.shopCanvas;

        CanvasMaster.Instance.OpenShopCanvas();
        Assert.True(shop.GetComponent<Canvas>().enabled);
        Assert.False(CanvasMaster.Instance.gameCanvas.enabled);
        Assert.Equal("25", shop.cashText.text);
        Assert.Equal("Plank", shop.nameTexts[0].text);
        Assert.Equal("5", shop.priceTexts[0].text);
        shop.CellButton(3);
        Assert.Equal(1, BackPack.Instance.GetCount(BlockType.sand));
        Assert.Equal(5, player.GetCoins());
        Assert.Equal("5", shop.cashText.text);

        shop.PackButton(1);
        Assert.True(shop.packOutline[1].enabled);
        Assert.Equal("Tent", shop.nameTexts[0].text);
        // The tent in the item pack is refused at 5 coins: no tent is added and no coins are
        // spent.
        shop.CellButton(0);
        Assert.Equal(0, BackPack.Instance.GetCount(ItemType.tent));
        Assert.Equal(5, player.GetCoins());

        shop.CloseCanvas();
        Assert.True(CanvasMaster.Instance.gameCanvas.enabled);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ACoinChargeThatWouldGoNegativeIsRefused()
    {
        Player player = World.NewGame();
        player.ChangeCoinsNumber(10);
        // A charge of 11 against 10 coins returns false and changes nothing. Charging exactly 10
        // is allowed and leaves 0, while the XP of 10 stays.
        Assert.False(player.ChangeCoinsNumber(-11));
        Assert.Equal(10, player.GetCoins());
        Assert.True(player.ChangeCoinsNumber(-10));
        Assert.Equal("0", CanvasMaster.Instance.coinsText.text);
        Assert.Equal("XP:10", CanvasMaster.Instance.xpText.text);
    }
}
