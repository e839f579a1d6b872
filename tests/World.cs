using Game3;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the scenes that example/ builds, as the player would, for the tests.</summary>
public static class World
{
    static World()
    {
        Scenes.Register();
    }

    /// <summary>A new game with the given pick (1 girl, 2 kid) and no save.</summary>
    public static Player NewGame(int pick = 1)
    {
        Settle();
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("pick", pick);
        Load("game");
        return GameMaster.Instance.player;
    }

    /// <summary>Lets the scene that a test left behind finish its frame before prefs change.</summary>
    public static void Settle() => Engine.Step(0.02f);

    public static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Step(0.02f);
        Engine.Step(0.02f);
    }

    /// <summary>Puts the player at x, z on the ground, facing +z.</summary>
    public static void Walk(float x, float z)
    {
        Player p = GameMaster.Instance.player;
        p.transform.position = new Vector3(x, 1, z);
        p.transform.rotation = Quaternion.identity;
    }

    public static void Look(Vector3 target) => Camera.main.transform.LookAt(target);

    /// <summary>Builds one item from the backpack where the player at (0, -10) aims: (0, 0, -7).</summary>
    public static void Build(ItemType type)
    {
        BackPack.Instance.AddToInventory(type, 1);
        Walk(0, -10);
        BuildMaster.Instance.StartBuilding(type);
        Engine.Run(0.2f);
        BuildMaster.Instance.BuildButton();
        Engine.Step(0.02f);
    }
}

/// <summary>Fails a test when an engine message or a coroutine threw during it.</summary>
public abstract class GameTest : System.IDisposable
{
    protected GameTest()
    {
        Engine.exceptions.Clear();
    }

    public void Dispose()
    {
        Assert.Empty(Engine.exceptions);
    }
}
