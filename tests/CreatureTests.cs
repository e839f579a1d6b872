/*
 * Drives animals, enemies and the dragon through the game's own update loop and checks how they
 * move, attack, tame, spawn and die. Positions are set with World.Walk and direct transform
 * writes, time is advanced with Engine.Run and Engine.Step, and the checks read NavMeshAgent speed
 * and path, Animator bools and fired triggers, and UI text and fill amounts. The distance bounds
 * in the asserts are chosen with margins around the ranges the game uses, so wandering during the
 * run does not make a check flaky.
 */
using System.Collections.Generic;
using System.Linq;
using Game3;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class CreatureTests : GameTest
{
    /// <summary>
    /// World distance between the two components' transforms, used for every range check below.
    /// </summary>
    static float Distance(Component a, Component b) => Vector3.Distance(a.transform.position, b.transform.position);

    [Fact]
    public void FeedingALookedAtAnimalTwiceTamesIt()
    {
        World.NewGame();
        // Quest 7 is switched on so the taming completes it, and 3 carrots give food to offer.
        QuestMaster.Instance.quests[7].isActive = true;
        BackPack.Instance.AddToInventory(FoodType.carrot, 3);
        CanvasMaster canvas = CanvasMaster.Instance;
        Animal cow = Object.FindObjectsOfType<Animal>().First(a => a.type == PetType.cow);
        // The player's eyes follow the wandering cow until the detector meets it.
        for (int i = 0; i < 10 && !canvas.tameButton.activeSelf; i++)
        {
            World.Walk(cow.transform.position.x, cow.transform.position.z - 2.5f);
            World.Look(cow.transform.position + new Vector3(0, 0.75f, 0));
            Engine.Step(0.05f);
        }
        Assert.True(canvas.tameButton.activeSelf);
        // A cow the tame button is shown for has no navigation path, so it has stopped wandering.
        Assert.False(cow.agent.hasPath);

        canvas.TameButton();
        Assert.True(canvas.tamePanel.activeSelf);
        // Slot 1 of the food row shows the 3 carrots; slot 0 has its image set not to take clicks,
        // and Feed stays disabled until a food slot is chosen.
        Assert.Equal("3", canvas.tameFoodCountText[1].text);
        Assert.False(canvas.tameFoodImages[0].raycastTarget);
        Assert.Equal("0%", canvas.tamePercentText.text);
        Assert.False(canvas.feedButton.interactable);
        canvas.TameFoodButtons(1);
        Assert.True(canvas.tameFoodSelectImages[1].enabled);
        Assert.True(canvas.feedButton.interactable);
        // Each carrot adds 50%, so the first feed shows 50% and a fill of 0.5; the second tames
        // the cow, leaving 3 less 2, one carrot.
        canvas.TameFeedButton();
        Assert.Equal("50%", canvas.tamePercentText.text);
        Assert.Equal(0.5f, canvas.tameFillImage.fillAmount);
        canvas.TameFoodButtons(1);
        canvas.TameFeedButton();
        Assert.Equal(1, BackPack.Instance.GetCount(FoodType.carrot));
        // Taming marks the cow on the map, stores one pet record, completes quest 7 and swaps the
        // tame panel for a tamed panel that hides itself within 2.1 s.
        Assert.True(cow.mapTarget.activeSelf);
        Assert.Single(PetMaster.Instance.GetData().data);
        Assert.True(QuestMaster.Instance.quests[7].isDone);
        Assert.True(canvas.tamedPanel.activeSelf);
        Assert.False(canvas.tamePanel.activeSelf);
        Engine.Run(2.1f);
        Assert.False(canvas.tamedPanel.activeSelf);
    }

    [Fact]
    public void PetsRunAfterAFarPlayerAndDropFood()
    {
        Player player = World.NewGame();
        Animal hen = Object.FindObjectsOfType<Animal>().First(a => a.type == PetType.hen);
        hen.Tame();
        // The player is moved 25 units east of the tamed hen; it switches to run speed to catch
        // up.
        World.Walk(hen.transform.position.x + 25, hen.transform.position.z);
        Engine.Step(0.05f);
        Assert.Equal(hen.runSpeed, hen.agent.speed);
        Engine.Run(2);
        // After 2 s it is inside 20/1.5, about 13.3 units, and back at walking speed.
        Assert.True(Distance(hen, player) < 20 / 1.5f);
        Assert.Equal(hen.moveSpeed, hen.agent.speed);

        int food = Object.FindObjectsOfType<PickUpItem>().Length;
        // 58 more seconds in half-second steps give exactly one new PickUpItem, the food the pet
        // drops, and the hen stays within 20 of the player.
        Engine.Run(58, 0.5f);
        Assert.Equal(food + 1, Object.FindObjectsOfType<PickUpItem>().Length);
        Assert.True(Distance(hen, player) < 20);

        // A unit up, as on a block, the player still leads it to the ground below.
        hen.transform.position = new Vector3(60, 0, -60);
        World.Walk(60, -85);
        // The player is 25 south of the hen and raised one unit; after 2.5 s the hen is walking on
        // a path towards the ground below the player.
        player.transform.position += Vector3.up;
        Engine.Run(2.5f);
        Assert.Equal(hen.moveSpeed, hen.agent.speed);
        Assert.True(hen.agent.hasPath);

        // Far from the player its trigger zone puts it to rest.
        World.Walk(hen.transform.position.x + 100, hen.transform.position.z);
        Engine.Step(0.05f);
        // 100 units away the hen's move bool is cleared within one step.
        Assert.False(hen.anim.GetBool("move"));
    }

    [Fact]
    public void NightSpawnsEnemiesAroundThePlayerAndDayVanishesFarOnes()
    {
        Player player = World.NewGame();
        // The button switches to night; 10.5 s later 7 or 8 enemies have spawned, all farther than
        // 15 from the player.
        WeatherMaster.Instance.ChangeTimeOfDayButton();
        Engine.Run(10.5f);
        Enemy[] enemies = Object.FindObjectsOfType<Enemy>();
        // A spawn point on top of something, such as an enemy already there, is skipped.
        Assert.InRange(enemies.Length, 7, 8);
        Assert.All(enemies, e => Assert.True(Distance(e, player) > 15));

        // Those within 30 of the player stay (a unit's margin either side for their wandering).
        WeatherMaster.Instance.ChangeTimeOfDayButton();
        // Enemies between 29 and 31 units are left out of both lists, since their wandering during
        // the run could carry them across the 30-unit line.
        List<Enemy> near = enemies.Where(e => Distance(e, player) < 29).ToList();
        List<Enemy> far = enemies.Where(e => Distance(e, player) > 31).ToList();
        // Back in daylight, within 2.1 s enemies farther than 31 are destroyed and those nearer
        // than 29 remain.
        Engine.Step(0.02f);
        Engine.Run(2.1f);
        Assert.All(near, e => Assert.True(e != null));
        Assert.All(far, e => Assert.True(e == null));
    }

    [Fact]
    public void AnEnemyWandersTurnsOnThePlayerAttacksAndGivesUp()
    {
        Player player = World.NewGame();
        Enemy enemy = Object.Instantiate(EnemyMaster.Instance.commonEnemies.enemies[0], new Vector3(0, 0, -20), Quaternion.identity);
        NavMeshAgent agent = enemy.GetComponent<NavMeshAgent>();
        // A wander point under the enemy itself is skipped, and the next comes 6 to 10 s later.
        for (int i = 0; i < 220 && !agent.hasPath; i++) Engine.Step(0.05f);
        Assert.True(agent.hasPath);
        Assert.Equal(enemy.moveSpeed, agent.speed);

        // The player 4 units south makes it run; within 3 s it closes to attack distance and has
        // hurt the player.
        World.Walk(enemy.transform.position.x, enemy.transform.position.z - 4);
        Engine.Step(0.05f);
        Assert.Equal(enemy.runSpeed, agent.speed);
        Engine.Run(3);
        Assert.True(Distance(enemy, player) <= enemy.attackDistance);
        Assert.True(player.GetHp() < 10);

        // Moving 25 units past the enemy makes it give up and drop back to walking speed.
        World.Walk(enemy.transform.position.x, enemy.transform.position.z - 25);
        Engine.Step(0.05f);
        Assert.Equal(enemy.moveSpeed, agent.speed);
    }

    [Fact]
    public void TheDragonBreathesBitesLosesHpAndDies()
    {
        Player player = World.NewGame();
        Dragon dragon = Object.FindObjectOfType<Dragon>();
        Vector3 d = dragon.transform.position;
        // Just past the flame's reach the player is unhurt, though a rock stands in the flame.
        new GameObject("Rock").AddComponent<BoxCollider>().transform.position = d + new Vector3(0, 2, 8);
        // At 14.6 units the dragon breathes fire but the player keeps 10 hp; at 10 units the flame
        // costs at least 2 hp in 1.2 s.
        World.Walk(d.x, d.z + 14.6f);
        Engine.Run(1.2f);
        Assert.True(dragon.fireBreath.fire.isPlaying);
        Assert.Equal(10, player.GetHp());
        World.Walk(d.x, d.z + 10);
        Engine.Run(1.2f);
        Assert.True(player.GetHp() <= 8);
        // The hp bar's face is turned to the camera: its forward axis points away from it.
        Transform bar = dragon.dragonCanvas.transform;
        Vector3 eye = Camera.main.transform.position;
        // The bar's forward point lies farther from the camera than the bar itself, so its forward
        // axis points away from the eye.
        Assert.True(Vector3.Distance(bar.position + bar.forward, eye) > Vector3.Distance(bar.position, eye));

        // Leaving its zone ends the fight: the breath stops and the dragon flies.
        World.Walk(d.x, d.z + 40);
        Engine.Step(0.05f);
        Assert.False(dragon.fireBreath.fire.isPlaying);
        Assert.True(dragon.anim.GetBool("fly"));

        player.Heal(10);
        // At 3.2 units, looking at its body, the healed player is bitten within 2 s.
        World.Walk(d.x, d.z + 3.2f);
        World.Look(d + new Vector3(0, 1.5f, 0));
        Engine.Run(2);
        Assert.True(dragon.anim.Fired("biteAttack"));
        Assert.True(player.GetHp() < 10);

        player.weaponMaster.ChangeWeapon(ItemType.sword_diamond);
        player.weaponMaster.AttackButton();
        Engine.Run(0.3f);
        // One diamond-sword hit leaves the dragon at 3 hp, and a fill of 0.3 for 3 hp is 3 of 10.
        Assert.Equal("3", dragon.dragonCanvas.hpText.text);
        Assert.Equal(0.3f, dragon.dragonCanvas.fillImage.fillAmount, 3);
        player.weaponMaster.AttackButton();
        Engine.Run(0.3f);
        // The second hit kills it: its hp canvas and aggression trigger are switched off, and
        // within 2 s the dragon is gone while an AutoDestructionOverTime remains.
        Assert.True(dragon.anim.Fired("die"));
        Assert.False(dragon.dragonCanvas.GetComponent<Canvas>().enabled);
        Assert.False(dragon.agrTrigger.enabled);
        Engine.Run(2);
        Assert.True(dragon == null);
        Assert.NotNull(Object.FindObjectOfType<AutoDestructionOverTime>());
    }
}
