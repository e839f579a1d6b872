// The "menu" and "game" scenes, built in code as Unity's scene files would hold them: the objects,
// the project's components and the fields that the inspector would set. Art is blank placeholders.
// Layers: 2 trigger zones, 10 ground and built objects, 12 player, 13 animals, 14 enemies and the
// dragon, 15 resources, 16 biome volumes.
using System.Collections.Generic;
using Game3;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

/// <summary>
/// Register pairs each scene name with the method that builds it, so it has to run before any scene
/// is loaded by name; Program calls it before loading "menu".
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        SceneManager.Register("menu", Menu);
        SceneManager.Register("game", Game);
    }

    /// <summary>
    /// The parent is set before localPosition, so x, y and z are offsets from the parent, or world
    /// coordinates when parent is null. The layer is fixed at creation and defaults to 0.
    /// </summary>
    static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, int layer = 0)
    {
        GameObject go = new GameObject(name) { layer = layer };
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// Makes a new object at the parent's origin on layer 0 and returns only the added component,
    /// so callers reach the object through its gameObject and set any other layer themselves.
    /// </summary>
    static T Add<T>(string name, Transform parent = null) where T : Component, new() => Go(name, parent).AddComponent<T>();

    /// <summary>
    /// Returns the object it deactivated, so it can wrap a Go call inside a longer expression, as
    /// in Off(Go(...)).AddComponent.
    /// </summary>
    static GameObject Off(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Only the y of the center is set, so passing half the height as cy puts the box's bottom at
    /// the object's origin. For example, height 3 with cy 1.5 spans y 0 to 3. The collider is
    /// returned so callers can keep it or change it afterwards.
    /// </summary>
    static BoxCollider Box(GameObject go, float sx, float sy, float sz, bool trigger = false, float cy = 0)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(sx, sy, sz);
        box.center = new Vector3(0, cy, 0);
        box.isTrigger = trigger;
        return box;
    }

    static Sprite Art(string name) => new Sprite { name = name };

    /// <summary>
    /// Only the Canvas component is switched; its object stays active. This is why Menu also calls
    /// Off for the canvases that start hidden.
    /// </summary>
    static Canvas NewCanvas(string name, bool enabled)
    {
        Canvas c = Add<Canvas>(name);
        c.enabled = enabled;
        return c;
    }

    /// <summary>
    /// Each element gets its own child object named by the base name plus its index, so a call with
    /// "Cell" and 8 gives "Cell0" to "Cell7", in array order.
    /// </summary>
    static T[] Many<T>(string name, int n, Transform parent) where T : Component, new()
    {
        T[] list = new T[n];
        for (int i = 0; i < n; i++) list[i] = Add<T>(name + i, parent);
        return list;
    }

    /// <summary>
    /// Every tween made here starts with fromSize 0.5.
    /// </summary>
    static TweenObject[] Tweens(Transform parent, int n)
    {
        TweenObject[] list = Many<TweenObject>("tween", n, parent);
        foreach (TweenObject t in list) t.fromSize = 0.5f;
        return list;
    }

    /// <summary>
    /// Both scene builders call this, so each scene gets its own LocalizationManager with the same
    /// two language entries.
    /// </summary>
    static LocalizationManager Localization()
    {
        LocalizationManager lm = Add<LocalizationManager>("LocalizationManager");
        lm.Languages = new Language
        {
            languages = new List<Language.LangCell>
            {
                new Language.LangCell { lang = enumLang.English, path = "english.json", saveName = "english" },
                new Language.LangCell { lang = enumLang.Russian, path = "russian.json", saveName = "russian" },
            }
        };
        return lm;
    }

    /// <summary>
    /// The preloading and menu canvases start enabled. Pick, loading and rate start with both the
    /// Canvas disabled and the object inactive. Program reads pickCanvas.enabled after PlayButton
    /// to decide whether to call Pick.
    /// </summary>
    static void Menu()
    {
        Localization();
        MainMenuCanvases m = Add<MainMenuCanvases>("MainMenuCanvases");
        m.preLoadingCanvas = NewCanvas("PreLoading", true);
        m.menuCanvas = NewCanvas("Menu", true);
        // The label loop below indexes menuTweens with every id, so there must be at least as many
        // tweens as ids: three here.
        m.menuTweens = Tweens(m.menuCanvas.transform, 3);
        m.pickCanvas = NewCanvas("Pick", false);
        m.pickTweens = Tweens(m.pickCanvas.transform, 2);
        m.loadingCanvas = NewCanvas("Loading", false);
        m.fillImage = Add<Image>("Fill", m.loadingCanvas.transform);
        // The loading bar starts empty.
        m.fillImage.fillAmount = 0;
        m.rateCanvas = NewCanvas("Rate", false);
        m.rateTweens = Tweens(m.rateCanvas.transform, 5);
        m.highRate = "https://example.org/game3/review";
        m.lowRate = "https://example.org/game3/feedback";
        Off(m.pickCanvas.gameObject);
        Off(m.loadingCanvas.gameObject);
        Off(m.rateCanvas.gameObject);
        // Each id is stored on a LocalizedText next to a Text, one per menu tween, in the same
        // order as the tweens.
        string[] ids = { "001", "002", "003" };
        for (int i = 0; i < ids.Length; i++)
        {
            Text label = Add<Text>("Label" + ids[i], m.menuTweens[i].transform);
            label.gameObject.AddComponent<LocalizedText>().id = ids[i];
        }
    }

    /// <summary>
    /// The build order matters in places. WeatherMaster comes after the lights and camera it is
    /// given, Hud before Screens, and GameMaster last. Program steps the engine until
    /// GameMaster.Instance is set.
    /// </summary>
    static void Game()
    {
        Localization();

        // Catalogue, shop and resources.
        ItemMaster items = Add<ItemMaster>("ItemMaster");
        // Entry i of each list holds the enum value whose number is i: blocks 0 to 7, items 0 to
        // 8, foods 0 to 7. Each gets a placeholder sprite.
        items.blockList = new List<BlockCell>();
        items.itemList = new List<ItemCell>();
        items.foodList = new List<FoodCell>();
        for (int i = 0; i < 8; i++) items.blockList.Add(new BlockCell { blockType = (BlockType)i, sprite = Art("block" + i) });
        for (int i = 0; i < 9; i++) items.itemList.Add(new ItemCell { itemType = (ItemType)i, sprite = Art("item" + i) });
        for (int i = 0; i < 8; i++) items.foodList.Add(new FoodCell { foodType = (FoodType)i, sprite = Art("food" + i) });
        Add<BackPack>("BackPack");
        Shop shop = Add<Shop>("Shop");
        shop.blockPurchases = new List<BLockPurchase>();
        shop.itemPurchases = new List<ItemPurchase>();
        shop.foodPurchases = new List<FoodPurchase>();
        // Prices grow with the enum number. Blocks cost 5 + 5i (5 to 40), items 20 + 10i (20 to
        // 90) and foods 3 + 2i (3 to 17). The loop stops at 8, so item 8 is in the catalogue but
        // not in the shop.
        for (int i = 0; i < 8; i++)
        {
            shop.blockPurchases.Add(new BLockPurchase { type = (BlockType)i, price = 5 + 5 * i });
            shop.itemPurchases.Add(new ItemPurchase { type = (ItemType)i, price = 20 + 10 * i });
            shop.foodPurchases.Add(new FoodPurchase { type = (FoodType)i, price = 3 + 2 * i });
        }
        ResourceMaster resources = Add<ResourceMaster>("ResourceMaster");
        resources.resources = new List<ResourceMaster.ResourceCell>
        {
            new ResourceMaster.ResourceCell { type = ResourceType.tree },
            new ResourceMaster.ResourceCell { type = ResourceType.stone },
        };

        // Pick-ups and the effects that kills leave.
        PickUpMesh pickMesh = Add<PickUpMesh>("PickMesh");
        Box(pickMesh.gameObject, 0.3f, 0.3f, 0.3f, true);
        Engine.MakePrefab(pickMesh.gameObject);
        // The apple's trigger box is centred at 0.25, so it sits on the ground. The apple is made
        // a prefab and also used as the food every animal produces.
        PickUpItem apple = Add<PickUpItem>("Apple");
        apple.type = FoodType.apple;
        apple.mesh = pickMesh;
        Box(apple.gameObject, 0.5f, 0.5f, 0.5f, true, 0.25f);
        Engine.MakePrefab(apple.gameObject);
        // One death-effect object, removed after a delay of 2, is shared by every enemy and the
        // dragon.
        AutoDestructionOverTime stars = Add<AutoDestructionOverTime>("DeathParticles");
        stars.gameObject.AddComponent<ParticleSystem>();
        stars.delay = 2;
        Engine.MakePrefab(stars.gameObject);

        // Pets and enemies.
        PetMaster pets = Add<PetMaster>("PetMaster");
        pets.petInfo = new List<PetMaster.PetInfo>();
        for (int i = 0; i < 3; i++)
        {
            Animal prefab = MakeAnimal((PetType)i, apple.gameObject, 0, 0);
            Engine.MakePrefab(prefab.gameObject);
            pets.petInfo.Add(new PetMaster.PetInfo { type = (PetType)i, prefab = prefab });
        }
        // Wolf is listed as the common enemy with biome none. The three biome lists each hold one
        // enemy prefab, also built at the origin.
        EnemyMaster enemies = Add<EnemyMaster>("EnemyMaster");
        enemies.commonEnemies = new BiomEnemies { biome = Biomes.none, enemies = new List<Enemy> { MakeEnemy("Wolf", stars.gameObject) } };
        enemies.biomEnemies = new[]
        {
            new BiomEnemies { biome = Biomes.Forest, enemies = new List<Enemy> { MakeEnemy("Bear", stars.gameObject) } },
            new BiomEnemies { biome = Biomes.Desert, enemies = new List<Enemy> { MakeEnemy("Scorpion", stars.gameObject) } },
            new BiomEnemies { biome = Biomes.Snow, enemies = new List<Enemy> { MakeEnemy("Yeti", stars.gameObject) } },
        };

        // The world.
        GameObject ground = Go("Ground", null, 0, 0, 0, 10);
        ground.tag = "ground";
        Box(ground, 600, 1, 600, false, -0.5f);
        // The three biome volumes are 200 wide and centred at x -200, 0 and 200, together covering
        // x -300 to 300 like the ground. Each sits from y 35 to 45 and is tagged with its
        // lowercase name.
        string[] biomes = { "forest", "desert", "snow" };
        for (int i = 0; i < 3; i++)
        {
            GameObject biome = Go("Biome " + biomes[i], null, -200 + 200 * i, 40, 0, 16);
            biome.tag = biomes[i];
            Box(biome, 200, 10, 600);
        }
        // The four resources stand at x 10, 14, 18 and 22 on z 15, alternating tree, stone, tree,
        // stone.
        for (int i = 0; i < 4; i++) MakeResource(i % 2 == 0 ? ResourceType.tree : ResourceType.stone, 10 + 4 * i, 15, pickMesh);
        // The live animals stand at x -15, -20 and -25 on z 10.
        for (int i = 0; i < 3; i++) MakeAnimal((PetType)i, apple.gameObject, -15 - 5 * i, 10);
        // The three apples are copies of the apple prefab, placed at x -4, -6 and -8 on z 4.
        for (int i = 0; i < 3; i++) Object.Instantiate(apple, new Vector3(-4 - 2 * i, 0, 4), Quaternion.identity);

        // Lights, cameras, weather and clouds.
        Light light0 = Add<Light>("Light0");
        Light light1 = Add<Light>("Light1");
        Material cloudsMaterial = new Material { name = "clouds" };
        Camera layer1 = Add<Camera>("Layer1Camera");
        layer1.gameObject.AddComponent<Layer1Camera>();

        // Quests and the world's end.
        PickUpQuestItem backpackItem = Go("BackpackItem", null, 0, 0, 3).AddComponent<PickUpQuestItem>();
        backpackItem.action = Actions.pickUpBackPack;
        backpackItem.item = QuestItem.backpack;
        Box(backpackItem.gameObject, 0.8f, 0.8f, 0.8f, true, 0.4f);
        Engine.MakePrefab(backpackItem.gameObject);
        // The gate at (250,0,250) has a 20 by 6 by 20 trigger. Under it are a disabled canvas, a
        // solid 10 by 10 by 1 barrier on the ground layer and an inactive map target.
        EndWorldTrigger gate = Go("EndWorld", null, 250, 0, 250).AddComponent<EndWorldTrigger>();
        Box(gate.gameObject, 20, 6, 20, true);
        gate.canvas = Add<Canvas>("EndWorldCanvas", gate.transform);
        gate.canvas.enabled = false;
        gate.coll = Box(Go("Barrier", gate.transform, 0, 0, 0, 10), 10, 10, 1);
        gate.target = Off(Go("EndWorldTarget", gate.transform)).AddComponent<MapTarget>();
        gate.target.sprite = Art("gate");
        QuestMaster quests = Add<QuestMaster>("QuestMaster");
        quests.items = new List<PickUpQuestItem> { backpackItem };
        quests.endWorld = gate;
        quests.quests = Quests();

        // The player, its camera and weapons.
        Player player = Go("Player", null, 0, 1, 0, 12).AddComponent<Player>();
        Box(player.gameObject, 0.6f, 2, 0.6f);
        player.gameObject.AddComponent<FirstPersonController>();
        player.kidMesh = Off(Go("KidMesh", player.transform, 0, -1, 0));
        player.kidMesh.AddComponent<Animator>();
        player.girlMesh = Off(Go("GirlMesh", player.transform, 0, -1, 0));
        player.girlMesh.AddComponent<Animator>();
        // The camera is 0.7 above the player's centre and tilted 20 degrees down. Detector and
        // WeaponMaster live on the camera object.
        Camera cam = Go("MainCamera", player.transform, 0, 0.7f, 0).AddComponent<Camera>();
        cam.tag = "MainCamera";
        cam.transform.localRotation = Quaternion.Euler(20, 0, 0);
        Detector detector = cam.gameObject.AddComponent<Detector>();
        WeaponMaster weapons = cam.gameObject.AddComponent<WeaponMaster>();
        player.weaponMaster = weapons;
        // Damage is 1 + 2i over the four kinds: 1, 3, 5 and 7. Each weapon has three inactive
        // meshes: a first-person one under the camera, and one under each body mesh.
        ItemType[] kinds = { ItemType.hand, ItemType.pickaxe, ItemType.sword_steel, ItemType.sword_diamond };
        weapons.weapons = new Weapon[kinds.Length];
        for (int i = 0; i < kinds.Length; i++)
        {
            Weapon w = Add<Weapon>("Weapon " + kinds[i], player.transform);
            w.type = kinds[i];
            w.damage = 1 + 2 * i;
            w.sprite = Art(kinds[i].ToString());
            w.anim = w.gameObject.AddComponent<Animation>();
            w.fpsMesh = Off(Go(kinds[i] + " fps", cam.transform));
            w.kidMesh = Off(Go(kinds[i] + " kid", player.kidMesh.transform));
            w.girlMesh = Off(Go(kinds[i] + " girl", player.girlMesh.transform));
            weapons.weapons[i] = w;
        }
        // The hand starts as the current weapon. Only its first-person mesh is switched on, and
        // every other weapon mesh stays off.
        weapons.currentWeapon = weapons.weapons[0];
        weapons.currentMesh = weapons.weapons[0].fpsMesh;
        weapons.currentMesh.SetActive(true);
        // Placed at (0,1,0), the same spot where the player starts.
        Transform startPosition = Go("StartPosition", null, 0, 1, 0).transform;

        // The start environment: the first chest and the backpack of the first quest.
        GameObject startEnvironment = Go("StartEnvironment");
        Chest chest = MakeChest();
        Object.Instantiate(chest, new Vector3(3, 0, 3), Quaternion.identity, startEnvironment.transform);
        Object.Instantiate(backpackItem, backpackItem.transform.position, Quaternion.identity, startEnvironment.transform);
        WorldMaster world = Add<WorldMaster>("WorldMaster");
        world.memorizedObjects = new MemorizedObject[] { chest };

        // Weather, after the lights and the camera it drives.
        WeatherMaster weather = Add<WeatherMaster>("WeatherMaster");
        weather.Light0 = light0;
        weather.Light1 = light1;
        weather.nightSkyColor = new Color(0.05f, 0.05f, 0.15f);
        weather.nightCloudColor = new Color(0.2f, 0.2f, 0.3f);
        weather.cam = cam;
        weather.cloudsMaterial = cloudsMaterial;
        // Set's arguments are the fog start distance, light intensity, daytime background colour
        // and cloud colour.
        Weather sunny = Add<Weather>("Sunny", weather.transform);
        Set(sunny, WeatherType.Sunny, 0.6f, 1, new Color(0.5f, 0.8f, 1), Color.white);
        Weather fog = Add<Weather>("Fog", weather.transform);
        Set(fog, WeatherType.Fog, 0.05f, 0.6f, new Color(0.7f, 0.7f, 0.7f), new Color(0.8f, 0.8f, 0.8f));
        // Rain is a Storm: a Weather that also has rain particles at emission 300 and lightning
        // delays between 3 and 8.
        Storm rain = Add<Storm>("Rain", weather.transform);
        Set(rain, WeatherType.Rain, 0.3f, 0.5f, new Color(0.4f, 0.4f, 0.5f), new Color(0.5f, 0.5f, 0.55f));
        rain.rain = Add<ParticleSystem>("RainParticles", rain.transform);
        rain.rainEmiss = 300;
        rain.lightDelayMin = 3;
        rain.lightDelayMax = 8;
        // The lightning prefab has a canvas with an image and two sprites. The storm keeps a
        // reference to that Canvas component, not to the Lightning component.
        Lightning lightning = Add<Lightning>("Lightning");
        lightning.gameObject.AddComponent<Canvas>();
        lightning.lightImage = Add<Image>("LightningImage", lightning.transform);
        lightning.sprites = new[] { Art("lightning0"), Art("lightning1") };
        Engine.MakePrefab(lightning.gameObject);
        rain.lightningPrefab = lightning.GetComponent<Canvas>();
        // The order of the weathers is sunny, fog, rain.
        weather.weathers = new Weather[] { sunny, fog, rain };
        // Both cloud prefabs get the same Material instance that WeatherMaster holds as
        // cloudsMaterial.
        CloudMaster clouds = Add<CloudMaster>("CloudMaster");
        clouds.prefabs = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            Cloud cloud = Add<Cloud>("Cloud" + i);
            cloud.gameObject.AddComponent<MeshRenderer>().material = cloudsMaterial;
            clouds.prefabs[i] = Engine.MakePrefab(cloud.gameObject);
        }
        Add<global::Ads>("Ads");

        // The dragon.
        MakeDragon(stars.gameObject);

        // Building.
        BuildMaster build = Add<BuildMaster>("BuildMaster");
        build.blockInfo = new BlockInfo[8];
        for (int i = 0; i < 8; i++)
        {
            BuildBlock block = Add<BuildBlock>("Block" + i);
            block.type = (BlockType)i;
            block.gameObject.layer = 10;
            Box(block.gameObject, 1, 1, 1, false, 0.5f);
            block.select = Off(Go("Select", block.transform));
            build.blockInfo[i] = new BlockInfo { type = (BlockType)i, prefab = Engine.MakePrefab(block.gameObject), trigger = Check(1) };
        }
        // Door and wheat are read back below by position (2 and 4), and the tent as 0, so the
        // order of this array must stay.
        build.itemInfo = new[]
        {
            Item<Tent>(ItemType.tent, 2, 1.5f, true),
            Item<BuildItem>(ItemType.fence, 1, 1, false),
            Item<BuildItem>(ItemType.door, 1, 2, false),
            Item<BuildItem>(ItemType.bonfire, 1, 0.5f, false),
            Item<Wheat>(ItemType.wheatSeeds, 1, 0.5f, true),
        };
        // The door gets a Door component that holds its Animation, plus a 2 by 2 by 2 trigger.
        // This is on top of the solid 1 by 2 by 1 box from Item.
        BuildItem door = build.itemInfo[2].prefab.GetComponent<BuildItem>();
        door.gameObject.AddComponent<Door>().anim = door.gameObject.AddComponent<Animation>();
        Box(door.gameObject, 2, 2, 2, true, 1);
        // The wheat gets a trigger box resting on its origin, the shared pick-up mesh, one stalk
        // renderer and five materials named wheat0 to wheat4.
        Wheat wheat = build.itemInfo[4].prefab.GetComponent<Wheat>();
        wheat.trigger = Box(wheat.gameObject, 1, 1, 1, true, 0.5f);
        wheat.pickUpMesh = pickMesh;
        wheat.meshes = new[] { Add<MeshRenderer>("Stalks", wheat.transform) };
        wheat.materials = new Material[5];
        for (int i = 0; i < 5; i++) wheat.materials[i] = new Material { name = "wheat" + i };
        // The tent's extra trigger is 2.5 by 2 by 2.5, larger than its solid 2 by 1.5 by 2 box.
        Box(build.itemInfo[0].prefab, 2.5f, 2, 2.5f, true, 1);

        // Canvases.
        CanvasMaster canvas = Add<CanvasMaster>("CanvasMaster");
        player.canvasMaster = canvas;
        canvas.player = player;
        // The build UI starts inactive, with its button as a child.
        build.buildUI = Off(Go("BuildUI"));
        build.buildButton = Add<Button>("BuildButton", build.buildUI.transform);
        Hud(canvas, detector, weapons);
        Popups(canvas);
        Screens(canvas, quests, build, shop);

        // The target list starts empty.
        GameMaster master = Add<GameMaster>("GameMaster");
        master.player = player;
        master.targets = new List<MapTarget>();
        master.startEnvironment = startEnvironment;
        master.startPosition = startPosition;
    }

    static void Set(Weather w, WeatherType type, float fogStart, float intensity, Color bg, Color cloud)
    {
        w.type = type;
        w.fogStartDistance = fogStart;
        w.intencityCoeff = intensity;
        w.bgDayColor = bg;
        w.cloudColor = cloud;
    }

    /// <summary>
    /// The box is 0.1 narrower than size and spans y 0.05 to 0.95. For size 1 it is 0.9 wide, 0.05
    /// inside each side of a block. Every call makes a new check prefab on layer 2.
    /// </summary>
    static BuildCheck Check(float size)
    {
        BuildCheck check = Add<BuildCheck>("BuildCheck", null);
        check.gameObject.layer = 2;
        Box(check.gameObject, size - 0.1f, 0.9f, size - 0.1f, true, 0.5f);
        Engine.MakePrefab(check.gameObject);
        return check;
    }

    /// <summary>
    /// T must be BuildItem or a subclass. The solid box is size by height by size with its bottom
    /// at the origin, and builtOnlyOnGround is copied into the info.
    /// </summary>
    static ItemInfo Item<T>(ItemType type, float size, float height, bool onlyOnGround) where T : BuildItem, new()
    {
        T item = Add<T>(type.ToString());
        item.type = type;
        item.gameObject.layer = 10;
        Box(item.gameObject, size, height, size, false, height / 2);
        item.select = Off(Go("Select", item.transform));
        return new ItemInfo { type = type, prefab = Engine.MakePrefab(item.gameObject), trigger = Check(size), builtOnlyOnGround = onlyOnGround };
    }

    /// <summary>
    /// The chest holds 20 coins. Its coin light starts off, and its trigger is 1.5 by 1 by 1.5
    /// resting on the origin.
    /// </summary>
    static Chest MakeChest()
    {
        Chest chest = Add<Chest>("Chest");
        chest.type = MemorizedObjectType.Chest;
        chest.coins = 20;
        chest.anim = chest.gameObject.AddComponent<Animation>();
        chest.particle = chest.gameObject.AddComponent<ParticleSystem>();
        chest.coinLight = chest.gameObject.AddComponent<Light>();
        chest.coinLight.enabled = false;
        Box(chest.gameObject, 1.5f, 1, 1.5f, true, 0.5f);
        Engine.MakePrefab(chest.gameObject);
        return chest;
    }

    /// <summary>
    /// Trees yield wood and stones yield stone. Each starts at hp 3 with a 1 by 3 by 1 solid box
    /// standing on the ground. These are live objects, not prefabs.
    /// </summary>
    static void MakeResource(ResourceType type, float x, float z, PickUpMesh pickMesh)
    {
        Resource r = Go(type.ToString(), null, x, 0, z, 15).AddComponent<Resource>();
        r.resourceType = type;
        r.blockType = type == ResourceType.tree ? BlockType.wood : BlockType.stone;
        r.hp = 3;
        r.pickMesh = pickMesh;
        Box(r.gameObject, 1, 3, 1, false, 1.5f);
    }

    /// <summary>
    /// A square trigger on layer 2 centred on its parent, size by 10 by size.
    /// </summary>
    static GameObject Zone(Transform parent, float size)
    {
        GameObject zone = Go("Zone", parent, 0, 0, 0, 2);
        Box(zone, size, 10, size, true);
        return zone;
    }

    /// <summary>
    /// The animal's map target starts inactive. A 100-wide ActiveTrigger zone points back at the
    /// animal through botGO.
    /// </summary>
    static Animal MakeAnimal(PetType type, GameObject food, float x, float z)
    {
        Animal a = Go(type.ToString(), null, x, 0, z, 13).AddComponent<Animal>();
        a.type = type;
        a.generatedFood = food;
        a.anim = a.gameObject.AddComponent<Animator>();
        a.agent = a.gameObject.AddComponent<NavMeshAgent>();
        Box(a.gameObject, 1, 1.5f, 1.5f, false, 0.75f);
        a.mapTarget = Off(Go("MapTarget", a.transform));
        a.mapTarget.AddComponent<MapTarget>().sprite = Art("pet");
        Zone(a.transform, 100).AddComponent<ActiveTrigger>().botGO = a.gameObject;
        return a;
    }

    /// <summary>
    /// Each enemy gets two zones: a 100-wide ActiveTrigger and a 12-wide EnemyAgrTrigger. Its
    /// Animator and NavMeshAgent are added but not stored in fields.
    /// </summary>
    static Enemy MakeEnemy(string name, GameObject deathParticles)
    {
        Enemy e = Go(name, null, 0, 0, 0, 14).AddComponent<Enemy>();
        e.deathParticles = deathParticles;
        e.gameObject.AddComponent<Animator>();
        e.gameObject.AddComponent<NavMeshAgent>();
        Box(e.gameObject, 1, 2, 1, false, 1);
        Zone(e.transform, 100).AddComponent<ActiveTrigger>().botGO = e.gameObject;
        Zone(e.transform, 12).AddComponent<EnemyAgrTrigger>().enemy = e;
        Engine.MakePrefab(e.gameObject);
        return e;
    }

    /// <summary>
    /// The dragon stands at (-100,0,-100). Its attack zone is a separate root object at the same
    /// spot, so it does not move with the dragon. Its 50 by 50 trigger box is what the dragon keeps
    /// as agrTrigger.
    /// </summary>
    static void MakeDragon(GameObject deathParticles)
    {
        Dragon d = Go("Dragon", null, -100, 0, -100, 14).AddComponent<Dragon>();
        d.gameObject.AddComponent<NavMeshAgent>();
        d.anim = d.gameObject.AddComponent<Animator>();
        d.colls = new[] { Box(d.gameObject, 3, 3, 3, false, 1.5f) };
        d.flame = d.gameObject.AddComponent<ParticleSystem>();
        d.deathParticles = deathParticles;
        DragonFireBreath breath = Go("FireBreath", d.transform, 0, 2, 2).AddComponent<DragonFireBreath>();
        // Setting center afterwards replaces the 0 from Box. A 12-long box centred at z 6 reaches
        // from the breath's origin to 12 ahead of it.
        Box(breath.gameObject, 2, 1.5f, 12, true).center = new Vector3(0, 0, 6);
        breath.fire = breath.gameObject.AddComponent<ParticleSystem>();
        breath.aimTransform = Go("Aim", breath.transform);
        d.fireBreath = breath;
        d.dragonCanvas = Add<DragonCanvas>("DragonCanvas", d.transform);
        d.dragonCanvas.gameObject.AddComponent<Canvas>();
        d.dragonCanvas.fillImage = Add<Image>("Fill", d.dragonCanvas.transform);
        d.dragonCanvas.hpText = Add<Text>("Hp", d.dragonCanvas.transform);
        d.dragonCanvas.maxHpText = Add<Text>("MaxHp", d.dragonCanvas.transform);
        DragonAttackTrigger zone = Go("DragonZone", null, -100, 0, -100, 2).AddComponent<DragonAttackTrigger>();
        zone.dragon = d;
        d.agrTrigger = Box(zone.gameObject, 50, 10, 50, true);
    }

    /// <summary>
    /// Rewards are attached by position after Q has filled every reward array as empty, so each
    /// type array gets a count array of the same length. For example, Eat2Apples, at index 3, gives
    /// 4 planks and 1 door. The last two quests keep only their coin, hp and xp rewards.
    /// </summary>
    static List<Quest> Quests()
    {
        Quest[] q =
        {
            Q(Game3.Quests.PickUpBackpack, new[] { Actions.pickUpBackPack }, new[] { 1 }, coins: 10),
            Q(Game3.Quests.SetUpTent, new[] { Actions.placeTent }, new[] { 1 }, xp: 20),
            Q(Game3.Quests.SleepingInTent, new[] { Actions.sleep }, new[] { 1 }, hp: 5),
            Q(Game3.Quests.Eat2Apples, new[] { Actions.eatApples }, new[] { 2 }, xp: 20),
            Q(Game3.Quests.BuildHut, new[] { Actions.buildBlock, Actions.buildDoor }, new[] { 4, 1 }, coins: 20),
            Q(Game3.Quests.MakeFire, new[] { Actions.buildFire }, new[] { 1 }, xp: 30),
            Q(Game3.Quests.ResourcesMining, new[] { Actions.mineTree, Actions.mineStone }, new[] { 1, 1 }, coins: 30),
            Q(Game3.Quests.TameAnimals, new[] { Actions.tameAnimal }, new[] { 1 }, coins: 100, xp: 100),
            Q(Game3.Quests.Score1000XP, new[] { Actions.getScore }, new[] { 1 }, hp: 10),
        };
        q[0].itemReward = new[] { ItemType.tent };
        q[0].itemRewardCount = new[] { 1 };
        q[2].foodReward = new[] { FoodType.apple };
        q[2].foodRewardCount = new[] { 2 };
        q[3].blockReward = new[] { BlockType.plank };
        q[3].blockRewardCount = new[] { 4 };
        q[3].itemReward = new[] { ItemType.door };
        q[3].itemRewardCount = new[] { 1 };
        q[4].itemReward = new[] { ItemType.bonfire };
        q[4].itemRewardCount = new[] { 1 };
        q[5].itemReward = new[] { ItemType.pickaxe };
        q[5].itemRewardCount = new[] { 1 };
        q[6].foodReward = new[] { FoodType.carrot, FoodType.bread };
        q[6].foodRewardCount = new[] { 2, 2 };
        return new List<Quest>(q);
    }

    /// <summary>
    /// counter gets one zero per action, and counts runs parallel to actions. BuildHut, for
    /// example, needs 4 buildBlock and 1 buildDoor. Reward arrays start empty rather than null.
    /// </summary>
    static Quest Q(Quests quest, Actions[] actions, int[] counts, int coins = 0, int hp = 0, int xp = 0) => new Quest
    {
        quest = quest,
        action = actions,
        count = counts,
        counter = new int[actions.Length],
        blockReward = new BlockType[0],
        blockRewardCount = new int[0],
        itemReward = new ItemType[0],
        itemRewardCount = new int[0],
        foodReward = new FoodType[0],
        foodRewardCount = new int[0],
        coinRewardCount = coins,
        hpRewardCount = hp,
        xpRewardCount = xp,
    };

    /// <summary>
    /// The damage overlay is red with alpha 0, so it starts invisible. The pause menu canvas starts
    /// disabled.
    /// </summary>
    static void Hud(CanvasMaster c, Detector detector, WeaponMaster weapons)
    {
        c.gameCanvas = NewCanvas("HUD", true);
        Transform hud = c.gameCanvas.transform;
        c.coinsText = Add<Text>("Coins", hud);
        c.xpText = Add<Text>("XP", hud);
        c.hpFillImage = Add<Image>("HpFill", hud);
        c.satietyFillImage = Add<Image>("SatietyFill", hud);
        c.damageImage = Add<Image>("Damage", hud);
        c.damageImage.color = new Color(1, 0, 0, 0);
        c.backpackButton = Off(Go("BackpackButton", hud));
        c.selectQuestButton = Add<Image>("QuestButtonSelect", hud);
        c.selectQuestButton.enabled = false;
        weapons.weaponImage = Add<Image>("Weapon", hud);
        detector.takeButton = Off(Go("TakeButton", hud));
        detector.descPanel = Off(Go("DescPanel", hud));
        detector.descText = Add<Text>("DescText", detector.descPanel.transform);
        Map mini = Add<Map>("MiniMap", hud);
        mini.miniMap = true;
        MapParts(mini);
        c.menuCanvas = NewCanvas("PauseMenu", false);
        c.menuTweens = Tweens(c.menuCanvas.transform, 3);
    }

    /// <summary>
    /// Shared by the mini-map and the full map. Each call makes its own TargetIcon prefab at the
    /// scene root.
    /// </summary>
    static void MapParts(Map map)
    {
        map.mapImage = Add<Image>("Map", map.transform);
        map.playerImage = Add<Image>("PlayerIcon", map.transform);
        map.targetsTransform = Go("Targets", map.transform).transform;
        map.targetImagePrefab = Add<Image>("TargetIcon");
        Engine.MakePrefab(map.targetImagePrefab.gameObject);
    }

    /// <summary>
    /// The popups are root objects that start inactive. pos1 to pos3 hold layouts of one, two and
    /// three slots, 120 apart and centred on x 0.
    /// </summary>
    static void Popups(CanvasMaster c)
    {
        c.deathImage = Off(Go("Death"));
        c.riseHereButton = Add<Button>("RiseHere", c.deathImage.transform);
        c.tameButton = Off(Go("TameButton"));
        c.tamedPanel = Off(Go("Tamed"));
        c.tamePanel = Off(Go("TamePanel"));
        Transform tame = c.tamePanel.transform;
        c.tameFillImage = Add<Image>("TameFill", tame);
        c.tamePercentText = Add<Text>("TamePercent", tame);
        c.feedButton = Add<Button>("Feed", tame);
        c.tameFoodImages = Many<Image>("TameFood", 3, tame);
        c.tameFoodSelectImages = Many<Image>("TameFoodSelect", 3, tame);
        c.tameFoodCountText = Many<Text>("TameFoodCount", 3, tame);
        c.questRewardPanel = Off(Go("QuestReward"));
        Transform reward = c.questRewardPanel.transform;
        c.rewardText = Add<Text>("RewardText", reward);
        c.rewardImage = Many<Image>("Reward", 5, reward);
        c.itemRewardCount = Many<Text>("RewardCount", 2, reward);
        c.coinRewardCount = Add<Text>("CoinReward", reward);
        c.hpRewardCount = Add<Text>("HpReward", reward);
        c.xpRewardCount = Add<Text>("XpReward", reward);
        c.pos1 = new[] { Vector3.zero };
        c.pos2 = new[] { new Vector3(-60, 0, 0), new Vector3(60, 0, 0) };
        c.pos3 = new[] { new Vector3(-120, 0, 0), Vector3.zero, new Vector3(120, 0, 0) };
    }

    /// <summary>
    /// The sleep button is placed under c.gameCanvas, and the quest canvas copies c.pos1 to pos3,
    /// so Hud and Popups must run first. The quest canvas shares the same arrays rather than
    /// copies.
    /// </summary>
    static void Screens(CanvasMaster c, QuestMaster quests, BuildMaster build, Shop shop)
    {
        c.mapCanvas = NewCanvas("MapCanvas", false).gameObject.AddComponent<MapCanvas>();
        c.mapCanvas.canvasMaster = c;
        c.mapCanvas.map = Add<Map>("Map", c.mapCanvas.transform);
        MapParts(c.mapCanvas.map);
        c.mapCanvas.tweens = Tweens(c.mapCanvas.transform, 1);

        BackpackCanvas bp = c.BPCanvas = NewCanvas("BackpackCanvas", false).gameObject.AddComponent<BackpackCanvas>();
        Transform t = bp.transform;
        bp.canvasMaster = c;
        bp.buildMaster = build;
        bp.buttonCell = Many<Button>("Cell", 8, t);
        bp.itemImages = Many<Image>("CellImage", 8, t);
        bp.itemName = Many<Text>("CellName", 8, t);
        bp.selImages = Many<Image>("CellSelect", 8, t);
        bp.countText = Many<Text>("CellCount", 8, t);
        bp.packOutline = Many<Outline>("Pack", 3, t);
        bp.useButton = Go("Use", t);
        bp.delButton = Go("Delete", t);
        bp.leftButton = Go("Left", t);
        bp.rightButton = Go("Right", t);
        bp.tweens = Tweens(t, 2);

        ShopCanvas sc = c.shopCanvas = NewCanvas("ShopCanvas", false).gameObject.AddComponent<ShopCanvas>();
        t = sc.transform;
        sc.canvasMaster = c;
        sc.shop = shop;
        sc.itemImages = Many<Image>("CellImage", 8, t);
        sc.nameTexts = Many<Text>("CellName", 8, t);
        sc.priceTexts = Many<Text>("CellPrice", 8, t);
        sc.packOutline = Many<Outline>("Pack", 3, t);
        sc.confirmation = Off(Go("Confirmation", t));
        sc.confirmImage = Add<Image>("ConfirmImage", sc.confirmation.transform);
        sc.confirmName = Add<Text>("ConfirmName", sc.confirmation.transform);
        sc.confirmPrice = Add<Text>("ConfirmPrice", sc.confirmation.transform);
        sc.cashText = Add<Text>("Cash", t);
        sc.tweens = Tweens(t, 2);

        // The sleep background starts as black with alpha 0.
        SleepCanvas sleep = c.sleepCanvas = NewCanvas("SleepCanvas", false).gameObject.AddComponent<SleepCanvas>();
        sleep.canvasMaster = c;
        sleep.sleepButton = Off(Go("SleepButton", c.gameCanvas.transform)).AddComponent<Button>();
        sleep.bg = Add<Image>("Bg", sleep.transform);
        sleep.bg.color = new Color(0, 0, 0, 0);

        QuestCanvas qc = c.questCanvas = NewCanvas("QuestCanvas", false).gameObject.AddComponent<QuestCanvas>();
        t = qc.transform;
        qc.canvasMaster = c;
        qc.questMaster = quests;
        qc.questPanels = Many<Image>("QuestPanel", 6, t);
        qc.questNames = new Text[6];
        qc.doneImages = new GameObject[6];
        // Each of the six quest panels starts inactive, with a name text and an inactive Done
        // marker.
        for (int i = 0; i < 6; i++)
        {
            Off(qc.questPanels[i].gameObject);
            qc.questNames[i] = Add<Text>("Name", qc.questPanels[i].transform);
            qc.doneImages[i] = Off(Go("Done", qc.questPanels[i].transform));
        }
        qc.questPanelSprite = new[] { Art("questActive"), Art("questDone") };
        qc.description = Off(Go("Description", t));
        Transform d = qc.description.transform;
        qc.questDescription = Add<Text>("DescriptionText", d);
        qc.rewardImage = Many<Image>("Reward", 5, d);
        qc.itemRewardCount = Many<Text>("RewardCount", 2, d);
        qc.coinRewardCount = Add<Text>("CoinReward", d);
        qc.hpRewardCount = Add<Text>("HpReward", d);
        qc.xpRewardCount = Add<Text>("XpReward", d);
        qc.pos1 = c.pos1;
        qc.pos2 = c.pos2;
        qc.pos3 = c.pos3;
        qc.tweens = Tweens(t, 2);

        // The reward canvas is not stored on CanvasMaster or anywhere else here.
        RewardCanvas rc = NewCanvas("RewardCanvas", false).gameObject.AddComponent<RewardCanvas>();
        rc.rewardText = Many<Text>("RewardText", 2, rc.transform);
        rc.rewardObject = new[] { Go("CoinsReward", rc.transform), Go("HealthReward", rc.transform) };
        rc.watchButton = Add<Button>("Watch", rc.transform);
        rc.watchButtonText = Add<Text>("WatchText", rc.watchButton.transform);
    }
}
