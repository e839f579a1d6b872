/*
 * Checks the world systems around the player: clock and weather, sleep, the maps, the world's end
 * gate, ads and doors. Each test starts a new game, then drives a system through its buttons, or
 * places the player with World.Walk and advances time with Engine.Run or Engine.Step. Night,
 * weather and sleep fades take several seconds, so assertions wait for the full transition time.
 * The ad tests mark an ad placement ready and unmark it in finally, so readiness does not carry
 * into other tests.
 */
using System.Linq;
using Game3;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class WorldTests : GameTest
{
    [Fact]
    public void TheClockTurnsNightAtTwentyTwoAndDayAtSix()
    {
        World.NewGame();
        WeatherMaster weather = WeatherMaster.Instance;
        // The clock starts at hour 10 and reads 11 after six seconds, about one game hour per six
        // seconds.
        Engine.Run(6);
        Assert.Equal(11, WorldMaster.Instance.GetHour());

        // The button jumps the clock to 22, and the night state follows one frame later. After
        // 10.2 s the light is at 0.05 and the sky and clouds have the night colors.
        weather.ChangeTimeOfDayButton();
        Assert.Equal(22, WorldMaster.Instance.GetHour());
        Engine.Step(0.02f);
        Assert.Equal(TimeOfDay.Night, weather.timeOfDay);
        Engine.Run(10.2f);
        Assert.Equal(0.05f, weather.Light0.intensity);
        Assert.Equal(weather.nightSkyColor, weather.cam.backgroundColor);
        Assert.Equal(weather.nightCloudColor, weather.cloudsMaterial.color);

        // Switching again brings day, with light 0.75 and the first weather's day fog color, after
        // the same 10.2 s.
        weather.ChangeTimeOfDayButton();
        Engine.Step(0.02f);
        Assert.Equal(TimeOfDay.Day, weather.timeOfDay);
        Engine.Run(10.2f);
        Assert.Equal(0.75f, weather.Light0.intensity);
        Assert.Equal(weather.weathers[0].bgDayColor, RenderSettings.fogColor);
    }

    [Fact]
    public void RainBringsFogAndLightningThenClearsAndTheSkyMoves()
    {
        World.NewGame();
        WeatherMaster weather = WeatherMaster.Instance;
        Storm storm = (Storm)weather.weathers[2];
        // After these two weather changes the storm's rain is playing. A Lightning appears within
        // a frame and is gone by 1.5 s.
        weather.ChangeWeatherButton(2);
        weather.ChangeWeatherButton(1);
        Assert.True(storm.rain.isPlaying);
        Engine.Step(0.02f);
        Lightning lightning = Object.FindObjectOfType<Lightning>();
        Assert.NotNull(lightning);
        Engine.Run(1.5f);
        Assert.True(lightning == null);
        // After 9 s more the fog starts at 15, the sky takes the storm's day color and rain emits
        // 300 per second. Clear weather stops the rain and returns the fog start to 30 within 10.2
        // s.
        Engine.Run(9);
        Assert.Equal(15, RenderSettings.fogStartDistance, 2);
        Assert.Equal(storm.bgDayColor, weather.cam.backgroundColor);
        Assert.Equal(300, storm.rain.emission.rateOverTime.constant);

        weather.ChangeWeatherButton(0);
        Engine.Run(10.2f);
        Assert.False(storm.rain.isPlaying);
        Assert.Equal(30, RenderSettings.fogStartDistance, 2);

        // Clouds drift along z and wrap back past 50; the layer-1 camera follows the main one and
        // renders without fog.
        Cloud cloud = Object.FindObjectOfType<Cloud>();
        // Starting just below 50, one second of drift is enough to wrap the cloud to below −49.
        cloud.transform.position = new Vector3(0, 7.5f, 49.99f);
        Engine.Run(1);
        Assert.True(cloud.transform.position.z < -49);
        // One frame after the main camera turns, the Layer1Camera matches its rotation.
        Camera.main.transform.localRotation = Quaternion.Euler(10, 30, 0);
        Engine.Step(0.02f);
        Assert.Equal(Camera.main.transform.rotation, Object.FindObjectOfType<Layer1Camera>().transform.rotation);
        Assert.True(RenderSettings.fog);
    }

    [Fact]
    public void SleepingInTheTentAtNightSkipsToMorning()
    {
        World.NewGame();
        // Quest 2 is made active, and World.Build places the tent at (0, 0, −7).
        QuestMaster.Instance.quests[2].isActive = true;
        World.Build(ItemType.tent);
        GameObject sleepButton = CanvasMaster.Instance.sleepCanvas.sleepButton.gameObject;
        World.Walk(0, -7);
        // In the day the sleep button stays off beside the tent. Night at 22 plus 12.1 s brings
        // hour 0 and shows the button. Walking five units away hides it, and coming back shows it
        // again.
        Engine.Run(0.2f);
        Assert.False(sleepButton.activeSelf);

        WeatherMaster.Instance.ChangeTimeOfDayButton();
        Engine.Run(12.1f);
        Assert.Equal(0, WorldMaster.Instance.GetHour());
        Assert.True(sleepButton.activeSelf);
        World.Walk(0, -12);
        Engine.Step(0.02f);
        Assert.False(sleepButton.activeSelf);
        World.Walk(0, -7);
        Engine.Step(0.02f);

        SleepCanvas sleep = CanvasMaster.Instance.sleepCanvas;
        // Sleep finishes quest 2 and hides the game canvas. The screen is fully covered by 2.1 s,
        // and 1.4 s later the clock reads 6, the cover is clear, the game canvas is back and time
        // runs at 1.
        sleep.Sleep();
        Assert.False(sleepButton.activeSelf);
        Assert.True(QuestMaster.Instance.quests[2].isDone);
        Assert.False(CanvasMaster.Instance.gameCanvas.enabled);
        Engine.Run(2.1f);
        Assert.Equal(1, sleep.bg.color.a);
        Engine.Run(1.4f);
        Assert.Equal(6, WorldMaster.Instance.GetHour());
        Assert.Equal(0, sleep.bg.color.a);
        Assert.True(CanvasMaster.Instance.gameCanvas.enabled);
        Assert.Equal(1, Time.timeScale);
    }

    /// <summary>
    /// Counts target icons across every map by the object name "TargetIcon".
    /// </summary>
    static int Icons() => Object.FindObjectsOfType<Image>().Count(i => i.gameObject.name == "TargetIcon");

    [Fact]
    public void TheMapsFollowThePlayerAndTheTargets()
    {
        World.NewGame();
        Map mini = Object.FindObjectsOfType<Map>().Single(m => m.miniMap);
        // With the player at x = 30, the minimap image shifts to x = −32 after 0.15 s. Taming an
        // animal adds one target icon within 0.6 s.
        World.Walk(30, 0);
        Engine.Run(0.15f);
        Assert.Equal(-32f, mini.mapImage.rectTransform.localPosition.x, 2);
        Assert.Equal(0, Icons());
        Object.FindObjectOfType<Animal>().Tame();
        Engine.Run(0.6f);
        Assert.Equal(1, Icons());

        // Opening the full map hides the game canvas, moves its player icon to x = +32, and shows
        // the tamed animal's icon there too, two icons in all.
        CanvasMaster.Instance.OpenMapCanvas();
        MapCanvas map = CanvasMaster.Instance.mapCanvas;
        Assert.True(map.GetComponent<Canvas>().enabled);
        Assert.False(CanvasMaster.Instance.gameCanvas.enabled);
        Assert.Equal(32f, map.map.playerImage.rectTransform.localPosition.x, 2);
        Assert.Equal(2, Icons());
        map.CloseCanvas();
        Assert.False(map.GetComponent<Canvas>().enabled);
        Assert.True(CanvasMaster.Instance.gameCanvas.enabled);
    }

    [Fact]
    public void TheWorldsEndShowsItsCanvasInsideAndOpensItsPath()
    {
        World.NewGame();
        EndWorldTrigger gate = QuestMaster.Instance.endWorld;
        // Standing 5 units on the −z side of the gate shows its canvas, and walking back to the
        // origin hides it.
        World.Walk(gate.transform.position.x, gate.transform.position.z - 5);
        Engine.Step(0.02f);
        Assert.True(gate.canvas.enabled);
        World.Walk(0, 0);
        Engine.Step(0.02f);
        Assert.False(gate.canvas.enabled);

        // OpenPath(true) disables the gate collider, hides its canvas object and shows the target.
        gate.OpenPath(true);
        Assert.False(gate.coll.enabled);
        Assert.False(gate.canvas.gameObject.activeSelf);
        Assert.True(gate.target.gameObject.activeSelf);
    }

    [Fact]
    public void RewardedAdsPayOnlyWhenAnAdIsReadyThenCoolDown()
    {
        Player player = World.NewGame();
        RewardCanvas rewards = Object.FindObjectOfType<RewardCanvas>();
        Canvas canvas = rewards.GetComponent<Canvas>();
        rewards.OpenCanvas(0);
        Assert.True(canvas.enabled);
        Assert.Equal(0, Time.timeScale);
        Assert.True(rewards.rewardObject[0].activeSelf);
        Assert.False(rewards.rewardObject[1].activeSelf);
        // With no ad ready, watching pays nothing and the canvas stays open.
        rewards.WatchAd();
        Assert.Equal(0, player.GetCoins());
        Assert.True(canvas.enabled);
        try
        {
            Advertisement.MarkReady("rewardedVideo", true);
            // With an ad ready, reward 0 pays 50 coins, closes the canvas, restores time and
            // starts a cooldown shown as 120s after one frame.
            rewards.WatchAd();
            Assert.Equal(50, player.GetCoins());
            Assert.Equal("50", CanvasMaster.Instance.coinsText.text);
            Assert.False(canvas.enabled);
            Assert.Equal(1, Time.timeScale);
            Assert.False(rewards.watchButton.interactable);
            Engine.Step(0.02f);
            Assert.Equal("120s", rewards.watchButtonText.text);

            // The cooldown locks reward 0 only. Reward 1 stays watchable and takes HP from 5 back
            // to 10, while reward 0 unlocks again after 121 s.
            player.GetDamage(5);
            rewards.OpenCanvas(1);
            Engine.Step(0.02f);
            Assert.True(rewards.watchButton.interactable);
            rewards.OpenCanvas(0);
            Engine.Step(0.02f);
            Assert.False(rewards.watchButton.interactable);
            rewards.OpenCanvas(1);
            rewards.WatchAd();
            Assert.Equal(10, player.GetHp());
            rewards.OpenCanvas(0);
            Engine.Run(121, 0.5f);
            Assert.Equal("Watch ad", rewards.watchButtonText.text);
            Assert.True(rewards.watchButton.interactable);
        }
        finally
        {
            Advertisement.MarkReady("rewardedVideo", false);
        }
    }

    [Fact]
    public void InterstitialsShowOnlyWhenAnAdIsReady()
    {
        World.NewGame();
        // The shown list is cleared so only this test's ads count. With no interstitial ready,
        // nothing is shown.
        Advertisement.shown.Clear();
        Game3.Ads.ShowAd();
        Assert.Empty(Advertisement.shown);
        global::Ads ads = Object.FindObjectOfType<global::Ads>();
        try
        {
            Advertisement.MarkReady("video", true);
            Game3.Ads.ShowAd();
            Assert.Equal(new[] { "video" }, Advertisement.shown);

            // After one ad shows, 50 more calls show nothing. After 71 s, calls until the timer
            // reaches 0 show exactly one more.
            for (int i = 0; i < 50; i++) ads.ShowAd();
            Assert.Single(Advertisement.shown);
            Engine.Run(71, 0.5f);
            for (int i = 0; i < 100 && ads.timer > 0; i++) ads.ShowAd();
            Assert.Equal(0, ads.timer);
            Assert.Equal(2, Advertisement.shown.Count);
        }
        finally
        {
            Advertisement.MarkReady("video", false);
        }
    }

    [Fact]
    public void ABuiltDoorOpensForThePlayerAndClosesBehind()
    {
        World.NewGame();
        QuestMaster.Instance.quests[4].isActive = true;
        // Building a door adds 1 to quest 4's second counter.
        World.Build(ItemType.door);
        Assert.Equal(1, QuestMaster.Instance.quests[4].counter[1]);
        Animation anim = Object.FindObjectOfType<Door>().anim;

        // Standing at the door plays openDoor after a frame, and walking 5 units away plays
        // closeDoor.
        World.Walk(0, -7);
        Engine.Step(0.02f);
        Assert.Equal("openDoor", anim.playing);
        World.Walk(0, -12);
        Engine.Step(0.02f);
        Assert.Equal("closeDoor", anim.playing);
    }
}
