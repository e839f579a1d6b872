/*
 * Lists the player actions that the game refers to by name.
 */
namespace Game3 {
    public enum Actions { pickUpBackPack, placeTent, sleep, eatApples, buildBlock, buildDoor,
                         buildFire, mineStone, mineTree, tameAnimal, getScore}
}
