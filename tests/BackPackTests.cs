/*
 * Checks the backpack's cells: adds of one type stack into a single cell with the counts summed,
 * at most eight types are held, further types are refused and not counted, and a cell emptied by
 * removal is dropped.
 */
using Game3;
using Xunit;

public class BackPackTests : GameTest
{
    [Fact]
    public void StacksLimitsCellsAndDropsEmptyOnes()
    {
        World.NewGame();
        BackPack pack = BackPack.Instance;
        Assert.True(pack.AddToInventory(BlockType.plank, 2));
        Assert.True(pack.AddToInventory(BlockType.plank, 3));
        // Plank 2 plus plank 3 share one cell, so GetCount gives 5.
        Assert.Single(pack.blockCells);
        Assert.Equal(5, pack.GetCount(BlockType.plank));
        for (int i = 1; i < 8; i++) Assert.True(pack.AddToInventory((BlockType)i, 1));
        Assert.True(pack.AddToInventory(BlockType.tile, 4));
        Assert.Equal(8, pack.blockCells.Count);

        Assert.True(pack.AddToInventory(FoodType.apple, 1));
        Assert.True(pack.RemoveFromInventory(FoodType.apple));
        Assert.Empty(pack.foodCells);
        Assert.Equal(0, pack.GetCount(FoodType.apple));
        // With no apple left, a further removal reports failure rather than going below zero.
        Assert.False(pack.RemoveFromInventory(FoodType.apple));
    }

    [Fact]
    public void RefusesANinthType()
    {
        World.NewGame();
        BackPack pack = BackPack.Instance;
        for (int i = 0; i < 8; i++) pack.AddToInventory((ItemType)i, 1);
        Assert.False(pack.AddToInventory(ItemType.hand, 1));
        Assert.Equal(0, pack.GetCount(ItemType.hand));
    }
}
