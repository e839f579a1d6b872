// The start: does the Unity player's part on the stand-in engine. It loads "menu", presses Play (and,
// on a first run, picks the girl), plays a minute of game time, pauses (which saves) and prints the
// HUD. A second run loads the game that the first one saved.
using System;
using System.Linq;
using Game3;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("menu");
        Engine.Run(1.5f);
        MainMenuCanvases menu = UnityEngine.Object.FindObjectOfType<MainMenuCanvases>();
        menu.PlayButton();
        if (menu.pickCanvas.enabled) menu.Pick(1);
        for (int i = 0; i < 100 && GameMaster.Instance == null; i++) Engine.Step(0.05f);
        Engine.Run(60);
        CanvasMaster hud = CanvasMaster.Instance;
        hud.PauseButton();
        Console.WriteLine("Clock: " + WorldMaster.Instance.GetHour() + ":00");
        Console.WriteLine("Coins: " + hud.coinsText.text + "  " + hud.xpText.text);
        Console.WriteLine("Hp: " + hud.hpFillImage.fillAmount + "  Satiety: " + hud.satietyFillImage.fillAmount);
        Console.WriteLine("Quests: " + string.Join(", ", QuestMaster.Instance.quests.Where(q => q.isActive).Select(q => q.name)));
        BackPack pack = BackPack.Instance;
        Console.WriteLine("Backpack: " + string.Join(", ",
            pack.blockCells.Select(c => c.type + " " + c.count)
                .Concat(pack.itemCells.Select(c => c.type + " " + c.count))
                .Concat(pack.foodCells.Select(c => c.type + " " + c.count))));
        return 0;
    }
}
