/*
 * Plays short fights against a tree, an enemy and the player's own death through the game's
 * managers, driving time with Engine.Run and Engine.Step and then checking hp, coins, inventory,
 * quest counters and UI state. Each test starts from World.NewGame, places the player with
 * World.Walk and World.Look, and presses the same buttons the UI would. The asserted numbers trace
 * the timings: a swing lands inside 0.3 s, hunger ticks every 30 s, the death screen pauses time
 * until a rise button is pressed.
 */
using System.Linq;
using Game3;
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;

public class CombatTests : GameTest
{
    /// <summary>
    /// Presses attack and runs 0.3 s, long enough for the swing's hit to land before the next
    /// check.
    /// </summary>
    static void Attack(WeaponMaster weapons)
    {
        weapons.AttackButton();
        Engine.Run(0.3f);
    }

    [Fact]
    public void MiningATreeShowsItsNameAndPaysBlocksAtZeroHp()
    {
        World.NewGame();
        // Quest 6 is switched on so that the tree's reward is counted towards it, as asserted
        // after the tree falls.
        QuestMaster.Instance.quests[6].isActive = true;
        Resource tree = Object.FindObjectsOfType<Resource>().First(r => r.resourceType == ResourceType.tree);
        Detector detector = Object.FindObjectOfType<Detector>();
        WeaponMaster weapons = GameMaster.Instance.player.weaponMaster;
        // The player stands 2 units south of the tree and looks at a point 1.7 above its base; 0.2
        // s lets the detector find it and fill its panel.
        World.Walk(tree.transform.position.x, tree.transform.position.z - 2);
        World.Look(tree.transform.position + new Vector3(0, 1.7f, 0));
        Engine.Run(0.2f);
        Assert.True(detector.descPanel.activeSelf);
        Assert.Equal("Tree", detector.descText.text);

        Attack(weapons);
        // Trace of the tree's hp: after the first full attack and a second press plus 0.02 s it
        // reads 2, so the second hit has not landed yet; 0.3 s later it reads 1; a third press
        // plus 0.1 s removes the tree.
        weapons.AttackButton();
        Engine.Step(0.02f);
        Assert.Equal(2, tree.hp);
        Engine.Run(0.3f);
        Assert.Equal(1, tree.hp);
        weapons.AttackButton();
        Engine.Step(0.1f);
        Assert.True(tree == null);
        // The fallen tree pays 2 wood, adds 1 to the quest's first counter and leaves four
        // PickUpMesh objects in the scene.
        Assert.Equal(2, BackPack.Instance.GetCount(BlockType.wood));
        Assert.Equal(1, QuestMaster.Instance.quests[6].counter[0]);
        Assert.Equal(4, Object.FindObjectsOfType<PickUpMesh>().Length);
    }

    [Fact]
    public void AHitEnemyIsHurtThenDiesAndItsStarsPayCoins()
    {
        Player player = World.NewGame();
        // The enemy stands at z -8.2 and the player at z -10, 1.8 apart, looking at a point near
        // the enemy's centre so the swing reaches it.
        Enemy enemy = Object.Instantiate(EnemyMaster.Instance.commonEnemies.enemies[0], new Vector3(0, 0, -8.2f), Quaternion.identity);
        World.Walk(0, -10);
        World.Look(new Vector3(0, 1.7f, -8));
        Engine.Step(0.02f);
        Animator anim = enemy.GetComponent<Animator>();
        Attack(player.weaponMaster);
        // One hand hit leaves the enemy at 5 hp and fires its takeDamage trigger.
        Assert.Equal(5, enemy.hp);
        Assert.True(anim.Fired("takeDamage"));

        // The diamond sword's single hit finishes the enemy: the die trigger fires and its box
        // collider is switched off so it takes no more hits.
        player.weaponMaster.ChangeWeapon(ItemType.sword_diamond);
        Attack(player.weaponMaster);
        Assert.True(anim.Fired("die"));
        Assert.False(enemy.GetComponent<BoxCollider>().enabled);
        // 0.5 s after death an AutoDestructionOverTime exists; by 2 s the enemy is gone and the
        // player holds 5 coins; 1 s later that object has removed itself too.
        Engine.Run(0.5f);
        Assert.NotNull(Object.FindObjectOfType<AutoDestructionOverTime>());
        Engine.Run(1.5f);
        Assert.True(enemy == null);
        Assert.Equal(5, player.GetCoins());
        Engine.Run(1);
        Assert.Null(Object.FindObjectOfType<AutoDestructionOverTime>());
    }

    [Fact]
    public void WeaponsFollowTheViewAndTheSkin()
    {
        Player player = World.NewGame(1);
        WeaponMaster weapons = player.weaponMaster;
        Weapon hand = weapons.currentWeapon;
        try
        {
            // The pickaxe swap hides the hand's first-person mesh, shows the pickaxe's and puts
            // its sprite in the weapon slot; a tent is not a weapon, so ChangeWeapon(tent) fails
            // and keeps the pickaxe.
            Assert.True(weapons.ChangeWeapon(ItemType.pickaxe));
            Weapon pickaxe = weapons.currentWeapon;
            Assert.False(hand.fpsMesh.activeSelf);
            Assert.True(pickaxe.fpsMesh.activeSelf);
            Assert.Equal(pickaxe.sprite, weapons.weaponImage.sprite);
            Assert.False(weapons.ChangeWeapon(ItemType.tent));
            Assert.Equal(pickaxe, weapons.currentWeapon);

            // In third-person view the weapon shows on the girl mesh, and forward input sets the
            // run bool of that mesh's Animator, cleared again once the input is zero.
            player.ChangeView();
            Assert.False(player.IsFps());
            Assert.False(pickaxe.fpsMesh.activeSelf);
            Assert.True(pickaxe.girlMesh.activeSelf);
            Animator anim = player.girlMesh.GetComponent<Animator>();
            FirstPersonController fps = player.GetComponent<FirstPersonController>();
            fps.m_Input = new Vector2(0, 1);
            Engine.Step(0.02f);
            Assert.True(anim.GetBool("run"));
            fps.m_Input = Vector2.zero;
            Engine.Step(0.02f);
            Assert.False(anim.GetBool("run"));
            weapons.AttackAnimation();
            Assert.True(anim.Fired("attack"));

            player.ChangeView();
            Assert.True(pickaxe.fpsMesh.activeSelf);
            Assert.False(pickaxe.girlMesh.activeSelf);
        }
        finally
        {
            // ChangeView flips the static MouseLook.isFps, which outlives this test; the finally
            // puts first-person view back even if an assertion fails.
            MouseLook.isFps = true;
        }
    }

    [Fact]
    public void HungerTakesSatietyThenHpAndAHitFlashes()
    {
        Player player = World.NewGame();
        CanvasMaster canvas = CanvasMaster.Instance;
        // After 30.1 s, one hunger tick has taken satiety from full to 0.9 while hp stays 10.
        Engine.Run(30.1f, 0.1f);
        Assert.Equal(0.9f, canvas.satietyFillImage.fillAmount, 3);
        Assert.Equal(10, player.GetHp());
        // Eat(-9) empties satiety (0.9 less 0.9 is 0); the next 30 s tick then has no satiety to
        // take and takes 1 hp instead, 10 to 9.
        player.Eat(-9);
        Engine.Run(30, 0.1f);
        Assert.Equal(0, canvas.satietyFillImage.fillAmount);
        Assert.Equal(9, player.GetHp());

        // The hit drops hp to 8, so the hp bar reads 8 of 10, 0.8; the red damage flash is visible
        // at 0.2 s and has faded to zero alpha by 0.8 s.
        player.GetDamage(1);
        Engine.Run(0.2f);
        Assert.True(canvas.damageImage.color.a > 0);
        Engine.Run(0.6f);
        Assert.Equal(0, canvas.damageImage.color.a);
        Assert.Equal(0.8f, canvas.hpFillImage.fillAmount, 3);
    }

    [Fact]
    public void DeathOffersRisingHereOnlyForFiftyCoinsOrInCamp()
    {
        Player player = World.NewGame();
        CanvasMaster canvas = CanvasMaster.Instance;
        World.Walk(20, 20);
        // Death at (20, 20) shows the death screen and sets timeScale to 0; with no coins, rising
        // here is disabled and pressing it leaves the screen up.
        player.GetDamage(10);
        Assert.True(canvas.deathImage.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.False(canvas.riseHereButton.interactable);
        canvas.RiseHereButton();
        Assert.True(canvas.deathImage.activeSelf);

        // Rising in camp with no tent puts the player at (0, 1, 0) with full hp and satiety and
        // time running again.
        canvas.RiseInCampButton();
        Assert.False(canvas.deathImage.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(new Vector3(0, 1, 0), player.transform.position);
        Assert.Equal(10, player.GetHp());
        Assert.Equal(1f, canvas.satietyFillImage.fillAmount);

        // With 60 coins rising here is allowed, costs 50 (leaving 10) and puts the player back at
        // the death spot one unit up, (20, 1, 20).
        player.ChangeCoinsNumber(60);
        World.Walk(20, 20);
        player.GetDamage(10);
        Assert.True(canvas.riseHereButton.interactable);
        canvas.RiseHereButton();
        Assert.False(canvas.deathImage.activeSelf);
        Assert.Equal(10, player.GetCoins());
        Assert.Equal(new Vector3(20, 1, 20), player.transform.position);

        // A tent is placed by hand and the two quest actions register it as the camp, so the next
        // camp rise lands on the tent's own position.
        Tent tent = Object.Instantiate(BuildMaster.Instance.itemInfo[0].prefab, new Vector3(0, 0, -7), Quaternion.identity).GetComponent<Tent>();
        QuestMaster.Instance.DoAction(Actions.pickUpBackPack);
        QuestMaster.Instance.DoAction(Actions.placeTent);
        player.GetDamage(10);
        canvas.RiseInCampButton();
        Assert.Equal(tent.transform.position, player.transform.position);
    }

    [Fact]
    public void RisingInCampAfterTheTentWasTakenBackRisesAtTheStart()
    {
        Player player = World.NewGame();
        QuestMaster.Instance.DoAction(Actions.pickUpBackPack);
        // The built tent sets haveTent; looking at it and taking it back with the detector removes
        // it from the scene.
        World.Build(ItemType.tent);
        Assert.True(GameMaster.Instance.haveTent);
        World.Look(new Vector3(0, 0.5f, -7));
        Engine.Run(0.2f);
        Object.FindObjectOfType<Detector>().Take();
        Engine.Step(0.02f);
        Assert.True(Object.FindObjectOfType<Tent>() == null);
        // Satiety 0 and hp 1 let the next 30 s hunger tick kill the player; with the tent gone,
        // the camp rise falls back to the start point (0, 1, 0).
        player.Eat(-10);
        player.GetDamage(9);
        Engine.Run(30.1f, 0.1f);
        Assert.True(CanvasMaster.Instance.deathImage.activeSelf);
        CanvasMaster.Instance.RiseInCampButton();
        Assert.False(CanvasMaster.Instance.deathImage.activeSelf);
        Assert.Equal(new Vector3(0, 1, 0), player.transform.position);
    }
}
