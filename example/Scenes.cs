// The example's scene builders: each creates the objects its scene holds, adds the game's scripts,
// wires what the scripts share and sets the inspector values they need. Every other object field
// of a script gets a blank placeholder named after the field; art and sounds are blank.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// DeclaredOnly gives each type's own fields only, which is why Script and Field walk up the
    /// base types.
    /// </summary>
    private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    public static void LoadingScene()
    {
        Script<Database>(Obj("Database"));
        Script<TutorialManager>(Obj("TutorialManager"));
        Script<AdMobManager>(Obj("AdMobManager"));
        Script<LoginManager>(Obj("LoginManager"));
    }

    public static void MainScene()
    {
        Tutorial();
        Text marketPrice = Label("marketPrice");
        GameObject floatingTexts = Obj("floatingTextParent");
        GameObject loadingPanel = Obj("loadingPanel", active: false);
        GameObject leaderBoard = Obj("pnlLeaderBoard", active: false);
        GameObject row = Obj("leaderBoardRow");
        Label("rowId", row);
        Obj("icon", row);
        Label("rowScore", row);
        Label("rowPosition", row);
        Engine.MakePrefab(row);
        var items = new List<GameObject>();
        for (int i = 0; i < 4; i++)
        {
            GameObject item = Obj("item" + i);
            Obj("item" + i + " image", item);
            Label("item" + i + " price", item);
            Label("item" + i + " name", item);
            items.Add(item);
        }
        Script<UIManager>(Obj("UIManager"),
            "marketPrice", marketPrice, "floatingTextParent", floatingTexts, "itemPanels", items, "scroll_speed", 0.02f,
            "sellCoinText", FloatingText("sellCoinText"), "getCoinText", FloatingText("getCoinText"),
            "getMoneyText", FloatingText("getMoneyText"), "priceDOWN", FloatingText("priceDOWN"),
            "pnlLeaderBoard", leaderBoard, "leaderBoardParent", Obj("leaderBoardParent", leaderBoard).transform,
            "preLeaderBoardContent", row, "pnlExit", Obj("pnlExit", active: false),
            "gauge_Speed", Gauge("gauge_Speed"), "gauge_Cooler", Gauge("gauge_Cooler"),
            "gauge_OverClock", Gauge("gauge_OverClock"), "gauge_HeatSpeed", Gauge("gauge_HeatSpeed"),
            "loadingPanel", loadingPanel, "progressNum", Label("progressNum", loadingPanel), "progressGauge", Add<Slider>("progressGauge", loadingPanel));
        // PriceManager's priceDOWN is a second object; it shares only the name with UIManager's.
        Script<PriceManager>(Obj("PriceManager"), "marketPrice", marketPrice, "floatingTextParent", floatingTexts,
            "priceUP", FloatingText("priceUP"), "priceDOWN", FloatingText("priceDOWN"), "MAX", 999);
        Script<AdManager>(Obj("AdManager"), "pnlShowAD", Obj("pnlShowAD", active: false),
            "btnAD_Money", Button("btnAD_Money"), "btnAD_Coin", Button("btnAD_Coin"));
        GameObject settings = Obj("settingPanel", active: false);
        // SettingManager sits under the hidden settingPanel. Tap finds it only after
        // UIManager.OnSettingClick has shown the panel.
        Script<SettingManager>(Obj("SettingManager", settings), InputFields(typeof(SettingManager), settings));
        Script<UIAlphaCheckScript>(Add<Image>("cardSlot").gameObject);
        Script<csCameraSize>(Add<Camera>("Main Camera").gameObject);
        Script<TargetFrameRate>(Obj("TargetFrameRate"));
    }

    public static void GameScene()
    {
        Tutorial();
        GameObject returnMenu = Obj("returnMenu");
        GameObject selectMode = Obj("SelectModePanel");
        GameObject joystickPanel = Obj("SetJoyStick", active: false);
        GameObject loadingPanel = Obj("loadingPanel", active: false);
        RectTransform background = Add<Image>("background", joystickPanel).rectTransform;
        // Stick offsets count from this centre at (250, 250).
        background.position = new Vector3(250, 250, 0);
        background.sizeDelta = new Vector2(300, 300);
        // The joystick lives under SetJoyStick, which starts hidden; the stick command finds it
        // only once that panel is active.
        var joystick = Script<Joystick>(Obj("Joystick", joystickPanel), "background", background, "handle", Add<Image>("handle", background.gameObject).rectTransform);

        GameObject player = Body(Obj("Player", active: false, tag: "Player"), 0.3f, true);
        player.AddComponent<TrailRenderer>();
        player.AddComponent<Animator>();
        SpriteRenderer shipLight = Add<SpriteRenderer>("light", player);
        Script<Accelerometer>(player, "joystick", joystick, "_light", shipLight.gameObject);
        GameObject combo = Label("txtCombo").gameObject;
        combo.AddComponent<Animator>();
        GameObject death = Obj("pt_Death", active: false);
        death.AddComponent<ParticleSystem>();
        // Four heat panels, four ship sprites and four colours, listed in the same order.
        Script<PlayerScript>(player, "light", shipLight, "trail", player.GetComponent<TrailRenderer>(), "txtCombo", combo, "pt_Death", death,
            "heatPanel", Enumerable.Range(0, 4).Select(i => HeatPanel()).ToList(),
            "playerSprite", Enumerable.Range(0, 4).Select(i => new Sprite { name = "ship" + i }).ToList(),
            "playerSprite_color", new List<Color> { Color.white, Color.green, Color.red, new Color(0, 0, 1) });

        // The base keeps the default position, the origin, which is the map's centre. It has a
        // collider of radius 1 and no body.
        GameObject home = Body(Obj("Base", tag: "Base"), 1f, false);
        home.AddComponent<Animator>();
        Script<BaseScript>(home);
        GameObject coin = Body(Obj("Coin", active: false, tag: "Coin"), 0.3f, false);
        Script<CoinScript>(coin, "coinSeparator", coin.GetComponent<Collider2D>());
        GameObject cooler = Body(Obj("CoolerItem", active: false, tag: "CoolerItem"), 0.3f, false);
        GameObject chasers = Enemies<EnemyScript>("Enemy");
        GameObject aimers = Enemies<Enemy_1Script>("Enemy1");
        GameObject effect = Obj("deathEffect");
        effect.AddComponent<ParticleSystem>();
        Script<EnemyDeathParticleScript>(effect);
        Engine.MakePrefab(effect);
        GameObject spawnManager = Obj("spawnManager", active: false);
        // With spawnDistance 6 and mapRadius 9, enemies appear 6 units from the player while
        // staying within 9 of the centre.
        Script<SpawnManager2>(spawnManager, "player", player, "coin", coin, "item_Cooler", cooler, "enemyContainer", chasers,
            "enemy1Container", aimers, "deathEffect", effect, "mapRadius", 9f, "spawnDistance", 6f);

        Script<GameManager>(Obj("GameManager"), "SelectModePanel", selectMode, "SetTilt", Obj("SetTilt", active: false),
            "SetJoyStick", joystickPanel, "spawnManager", spawnManager, "player", player, "returnMenu", returnMenu,
            "loadingPanel", loadingPanel, "progressNum", Label("progressNum", loadingPanel), "progressGauge", Add<Slider>("progressGauge", loadingPanel),
            "txtReady", Label("txtReady", text: "Ready", active: false).gameObject, "txtStart", Label("txtStart", text: "Start", active: false).gameObject,
            "pnlExit", Obj("pnlExit", active: false), "txtScore", Label("txtScore", returnMenu), "txtCoins", Label("txtCoins", returnMenu),
            "txtHighScore", Label("txtHighScore", returnMenu).gameObject, "imgHighScore", Obj("imgHighScore", returnMenu));
        Script<EnemyUpdateManager>(Obj("EnemyUpdateManager"), "EnemyContainer", chasers, "Enemy1Container", aimers, "Player", player);
        Script<TrackerUpdateManager>(Obj("TrackerUpdateManager"), "player", player, "coin", coin, "cooler", home,
            "coinTracker_Range", 4f, "baseTracker_Range", 4f, "enemyTracker_Range", 5f, "enemy", chasers, "enemy1", aimers,
            "enemyTrackers", Trackers("enemyTrackers"), "enemy1Trackers", Trackers("enemy1Trackers"));
        Script<OverClockManager>(Obj("OverClockManager"));
        Script<CameraManager>(Obj("CameraManager"), "camera", Add<Camera>("Main Camera").gameObject, "target", player.transform);
        GameObject block = Body(Obj("block", tag: "OutLine"), 0.4f, false);
        block.AddComponent<AudioSource>();
        Script<MapSctipt>(block);
        Engine.MakePrefab(block);
        Script<MapCreator>(Obj("MapCreator"), "block", block, "blockParent", Obj("blocks").transform, "map_Radian", 10f, "map_Gap", 4f);
        Script<ScoreManager>(Obj("ScoreManager"));
        Script<PauseScript>(Obj("PauseScript"), "pnlPause", Obj("pnlPause", active: false));
        Script<AdMobManagerIngame>(Obj("AdMobManagerIngame"), "ADButton", Button("ADButton", returnMenu),
            "SelectModePanel", selectMode, "ReturnPanel", returnMenu);
        Script<AudioScript>(Obj("AudioScript"));
    }

    // First in each scene, so that it is the tutorial's instance before the other scripts start.
    private static void Tutorial()
    {
        Script<TutorialSupporter>(Obj("TutorialSupporter"), "tutorialPanels",
            Enumerable.Range(1, 12).Select(i => Obj("tutorialPanel" + i, active: false)).ToList());
    }

    private static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.parent = parent?.transform;
        go.SetActive(active);
        return go;
    }

    private static T Add<T>(string name, GameObject parent = null) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    private static Text Label(string name, GameObject parent = null, string text = "", bool active = true)
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        label.gameObject.SetActive(active);
        return label;
    }

    private static GameObject Button(string name, GameObject parent = null)
    {
        GameObject button = Add<Image>(name, parent).gameObject;
        // Buttons are built non-interactable; tap calls methods directly and does not check this.
        button.AddComponent<Button>().interactable = false;
        return button;
    }

    private static GameObject FloatingText(string name)
    {
        GameObject text = Add<Text>(name).gameObject;
        Engine.MakePrefab(text);
        return text;
    }

    private static List<GameObject> Gauge(string name)
    {
        // Ten root objects, all with the same name.
        return Enumerable.Range(0, 10).Select(i => Obj(name)).ToList();
    }

    // A red overlay, clear until the ship heats up.
    private static GameObject HeatPanel()
    {
        Image panel = Add<Image>("heatPanel");
        panel.color = new Color(1, 0, 0, 0);
        return panel.gameObject;
    }

    private static GameObject Trackers(string name)
    {
        GameObject trackers = Obj(name);
        // 100 hidden tracker slots per group, one for each enemy in a container of 100.
        for (int i = 0; i < 100; i++)
        {
            Obj(name + i, trackers, active: false);
        }
        return trackers;
    }

    // A circle collider, and a body that moves when it has one.
    private static GameObject Body(GameObject go, float radius, bool moves)
    {
        go.AddComponent<Collider2D>().radius = radius;
        if (moves)
        {
            go.AddComponent<Rigidbody2D>();
        }
        return go;
    }

    private static GameObject Enemies<T>(string name) where T : MonoBehaviour
    {
        GameObject container = Obj(name + "Container");
        for (int i = 0; i < 100; i++)
        {
            // Every enemy shares the same name and the Enemy tag; SpawnManager2 tells them apart
            // by child index.
            GameObject enemy = Body(Obj(name, container, false, "Enemy"), 0.25f, true);
            enemy.AddComponent<TrailRenderer>();
            Script<T>(enemy, "enemy", enemy.transform, "enemy_rb", enemy.GetComponent<Rigidbody2D>());
        }
        return container;
    }

    // Each InputField shows its text in the Text field of the same name.
    private static object[] InputFields(Type script, GameObject parent)
    {
        FieldInfo[] fields = script.GetFields(Fields);
        return fields.Where(f => f.FieldType == typeof(InputField)).SelectMany(f =>
        {
            // A Text field pairs with the InputField named in_ plus its name, with case ignored:
            // Text "name" goes with InputField "in_Name". First throws when an InputField has no
            // such partner.
            FieldInfo shown = fields.First(t => t.FieldType == typeof(Text) && string.Equals("in_" + t.Name, f.Name, StringComparison.OrdinalIgnoreCase));
            InputField input = Add<InputField>(f.Name, parent);
            input.textComponent = Label(shown.Name, input.gameObject);
            // Flat name and value pairs, the form Script takes.
            return new object[] { f.Name, input, shown.Name, input.textComponent };
        }).ToArray();
    }

    // Adds the script, sets the named fields, and gives every other object field a placeholder.
    private static T Script<T>(GameObject go, params object[] fields) where T : Component
    {
        T script = go.AddComponent<T>();
        // Named values are set before placeholders, so the null check below skips them. The list
        // must alternate field name and value; an odd length throws.
        for (int i = 0; i < fields.Length; i += 2)
        {
            Field(typeof(T), (string)fields[i]).SetValue(script, fields[i + 1]);
        }
        // T must derive from MonoBehaviour, because the walk stops only there. MonoBehaviour's own
        // fields are never filled.
        for (Type t = typeof(T); t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(Fields))
            {
                // Only fields Unity would serialise, public or [SerializeField], and only Unity
                // object types that are still null.
                if (f.GetValue(script) == null && typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
                {
                    f.SetValue(script, Placeholder(f, go));
                }
            }
        }
        return script;
    }

    private static object Placeholder(FieldInfo f, GameObject parent)
    {
        // Assets such as sprites and clips are made by their parameterless constructor and named
        // after the field. They get no object.
        if (!typeof(Component).IsAssignableFrom(f.FieldType) && f.FieldType != typeof(GameObject))
        {
            var asset = (UnityEngine.Object)Activator.CreateInstance(f.FieldType);
            asset.name = f.Name;
            return asset;
        }
        // Components and objects get a new child of the script's object, named after the field.
        GameObject go = Obj(f.Name, parent);
        return f.FieldType == typeof(GameObject) ? go
            : typeof(Transform).IsAssignableFrom(f.FieldType) ? go.transform
            : go.AddComponent(f.FieldType);
    }

    private static FieldInfo Field(Type type, string name)
    {
        // GetField with DeclaredOnly looks at one type, so each base is tried in turn. An unknown
        // name throws.
        for (Type t = type; t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, Fields);
            if (f != null)
            {
                return f;
            }
        }
        throw new ArgumentException(type.Name + " has no field " + name);
    }
}
