/*
 * Checks the main menu scene: its pre-loading screen, Play and the character pick, rating,
 * clearing saved data, and the language. Menu settles the previous scene, clears the prefs when
 * firstRun is true to act as a first launch, and loads the "menu" scene. Tests that read URLs or
 * error messages swap Console.Out or Console.Error for a StringWriter and restore it in finally.
 * Tests that change the language switch back to English the same way.
 */
using System;
using System.IO;
using Game3;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    static MainMenuCanvases Menu(bool firstRun)
    {
        World.Settle();
        if (firstRun) PlayerPrefs.DeleteAll();
        World.Load("menu");
        return UnityEngine.Object.FindObjectOfType<MainMenuCanvases>();
    }

    [Fact]
    public void MenuShowsPreLoadingForASecondThenPopsItsTweensIn()
    {
        MainMenuCanvases menu = Menu(true);
        Assert.True(menu.preLoadingCanvas.enabled);
        Assert.Equal(0.5f, menu.menuTweens[0].transform.localScale.x);
        // The time scale is set to 0, yet 1.2 s later pre-loading is over and the tween is at full
        // scale with its iTween removed. This screen therefore does not wait on scaled time.
        Time.timeScale = 0;
        Engine.Run(1.2f);
        Assert.False(menu.preLoadingCanvas.enabled);
        Assert.True(menu.menuCanvas.enabled);
        Assert.True(menu.pickCanvas.gameObject.activeSelf);
        Assert.Equal(1f, menu.menuTweens[0].transform.localScale.x, 2);
        Assert.Null(menu.menuTweens[0].GetComponent<iTween>());
    }

    [Fact]
    public void PlayShowsThePickThenLoadsTheGameWithTheFirstQuest()
    {
        MainMenuCanvases menu = Menu(true);
        Engine.Run(1.1f);
        // A first launch shows the pick screen, and no game is loaded yet.
        menu.PlayButton();
        Assert.True(menu.pickCanvas.enabled);
        Assert.True(GameMaster.Instance == null);

        // Picking 1 stores "pick" = 1, which gives the girl mesh. Two frames fill the bar to 1,
        // and by the third the game scene runs with quest 0 active.
        menu.Pick(1);
        Assert.Equal(1, PlayerPrefs.GetInt("pick"));
        Assert.True(menu.loadingCanvas.enabled);
        Engine.Step(0.02f);
        Engine.Step(0.02f);
        Assert.Equal(1f, menu.fillImage.fillAmount);
        Engine.Step(0.02f);
        Assert.True(GameMaster.Instance.player.girlMesh.activeSelf);
        Assert.True(QuestMaster.Instance.quests[0].isActive);

        // With the pick kept in prefs, Play skips the pick screen and goes straight to loading.
        menu = Menu(false);
        menu.PlayButton();
        Assert.False(menu.pickCanvas.enabled);
        Assert.True(menu.loadingCanvas.enabled);
        Engine.Run(0.1f);
        Assert.True(GameMaster.Instance != null);
    }

    [Fact]
    public void RateOpensTheLowOrHighUrlAndReturnsToTheMenu()
    {
        MainMenuCanvases menu = Menu(true);
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            menu.RateButton();
            Assert.True(menu.rateCanvas.enabled);
            Assert.False(menu.menuCanvas.enabled);
            // Three stars open lowRate and four open highRate, with RateButton pressed again in
            // between. After the last vote the rate canvas is closed and the menu is back.
            menu.StarButton(3);
            menu.RateButton();
            menu.StarButton(4);
        }
        finally
        {
            Console.SetOut(console);
        }
        // Each OpenURL call is written as its own line, so splitting the captured output gives the
        // URLs in the order they were opened.
        string[] urls = output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal(new[] { "OpenURL " + menu.lowRate, "OpenURL " + menu.highRate }, urls);
        Assert.False(menu.rateCanvas.enabled);
        Assert.True(menu.menuCanvas.enabled);
    }

    [Fact]
    public void ClearForgetsTheSaveTheLanguageAndThePick()
    {
        World.NewGame();
        SaveMaster.Save();
        MainMenuCanvases menu = Menu(false);
        Assert.True(SaveMaster.WasSaved());
        // Clear removes the save, the language and the pick. DeleteAllSaves also resets the pick
        // to 0.
        menu.Clear();
        Assert.False(SaveMaster.WasSaved());
        Assert.Equal("", PlayerPrefs.GetString("language"));
        Assert.Equal(0, PlayerPrefs.GetInt("pick"));

        World.NewGame();
        SaveMaster.Save();
        SaveMaster.DeleteAllSaves();
        Assert.False(SaveMaster.WasSaved());
        Assert.Equal(0, PlayerPrefs.GetInt("pick"));
    }

    [Fact]
    public void LocalizationFollowsTheSystemThenTheChosenLanguage()
    {
        MainMenuCanvases menu = Menu(true);
        // On a first run the language pref is filled in as "english", and the first localized text
        // reads Play.
        Assert.Equal("english", PlayerPrefs.GetString("language"));
        Assert.Equal("Play", UnityEngine.Object.FindObjectsOfType<LocalizedText>()[0].GetComponent<UnityEngine.UI.Text>().text);
        LocalizationManager lm = LocalizationManager.Instance;
        try
        {
            lm.ChangeLanguage(enumLang.Russian);
            Assert.Equal("russian", PlayerPrefs.GetString("language"));
            Assert.Equal(enumLang.Russian, lm.GetCurrentLang());
            PlayerPrefs.SetInt("pick", 1);
            World.Load("game");
            // The game scene loaded after the switch names its items, resources and quests in
            // Russian.
            Assert.Equal("Яблоко", ItemMaster.Instance.GetCellInfo(FoodType.apple).name);
            Assert.Equal("Дерево", ResourceMaster.Instance.GetResName(ResourceType.tree));
            Assert.Equal("Подними рюкзак", QuestMaster.Instance.quests[0].name);
        }
        finally
        {
            lm.ChangeLanguage(enumLang.English);
        }
        Assert.Equal("english", PlayerPrefs.GetString("language"));
        Assert.Equal("Apple", lm.GetByKey("120"));

        StringWriter errors = new StringWriter();
        TextWriter console = Console.Error;
        Console.SetError(errors);
        try
        {
            // An unknown key yields an empty string and writes "999 there is no key!" to the error
            // stream.
            Assert.Equal("", lm.GetByKey("999"));
        }
        finally
        {
            Console.SetError(console);
        }
        Assert.Contains("999 there is no key!", errors.ToString());
    }
}
