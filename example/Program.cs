// The host's part, in place of the Unity player: builds each scene's objects as the Unity scenes
// would hold them, runs frames, and turns the player's typed commands into clicks and key presses.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Object = UnityEngine.Object;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using UnityStandardAssets.Water;

/// <summary>
/// Main opens the menu scene, then feeds each console line to Run until input ends or Engine.quit
/// is set, printing any exception so one bad command does not end the session. Open registers the
/// four builder methods under their scene names and asks for a load, which Engine carries out at
/// the end of the next frame by running the matching builder. The builders create objects with Obj,
/// Add and Label and fill in the script fields that the scenes would hold. Run turns each command
/// into a key press, a field edit, a counter change or a reflected method call, then steps one
/// frame.
/// </summary>
public static class Program
{
    /// <summary>
    /// Seconds per frame; wait converts its seconds with it, so 1 second is 20 frames.
    /// </summary>
    const float FrameLength = 0.05f;
    /// <summary>
    /// One name serves both Open's registration and the level loader's loadScene, so the loader
    /// names the scene that Game builds.
    /// </summary>
    const string Mission = "Mission";
    /// <summary>
    /// The index order is shared: Store pairs models, info panels and WeaponPrices by this index,
    /// and Game's weaponOrder follows it too.
    /// </summary>
    static readonly string[] WeaponNames = { "Knife", "Pistol", "Rifle", "Shotgun", "Katana", "Sheild" };
    /// <summary>
    /// Price text for the weapon at the same index in WeaponNames.
    /// </summary>
    static readonly string[] WeaponPrices = { "50", "0", "200", "300", "100", "150" };

    public static void Main()
    {
        Open("MainMenu");
        string line;
        // Stops when input ends, or once Application.Quit has set Engine.quit, whether from the
        // quit command or from a script.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                // MethodInfo.Invoke wraps exceptions from a reflected call, so the inner one holds
                // the real message; the loop then reads the next line.
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
        }
        // Reaching the end of input without quitting still quits, so behaviours get
        // OnApplicationQuit.
        if (!Engine.quit)
        {
            Application.Quit();
        }
    }

    /// <summary>Loads a scene and runs the frames in which its scripts, and the panels they open, start.</summary>
    public static void Open(string scene)
    {
        // Indexer assignment replaces earlier entries, so calling Open more than once does not
        // throw as Dictionary.Add would.
        Engine.Scenes["MainMenu"] = MainMenu;
        Engine.Scenes["LevelSelection"] = LevelSelection;
        Engine.Scenes["Store"] = Store;
        Engine.Scenes[Mission] = Game;
        // Only records the pending scene; the first frame below builds it at its end.
        SceneManager.LoadScene(scene);
        // Frame one ends with the load, which brings Awake and OnEnable. Frame two runs Start and
        // Update. Frame three starts objects that those Start calls switched on, because each
        // frame picks its live behaviours at its beginning.
        for (int i = 0; i < 3; i++)
        {
            Engine.Frame(FrameLength);
        }
    }

    /// <summary>One command; each but wait, show and quit is followed by one frame.</summary>
    public static void Run(string line)
    {
        // Splits into at most two parts: "type NameInput some text" gives "type" and "NameInput
        // some text", so the text keeps its spaces.
        string[] words = line.Trim().Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            // A blank line runs no frame.
            case "":
                return;
            case "wait":
                // Seconds become a rounded frame count: 0.12 / 0.05 = 2.4 gives 2 frames, and
                // anything under half a frame gives none.
                for (int i = (int)Math.Round(float.Parse(rest, CultureInfo.InvariantCulture) / FrameLength); i > 0; i--)
                {
                    Engine.Frame(FrameLength);
                }
                return;
            case "show":
                // Starts from root objects only; Show recurses into the children.
                foreach (GameObject root in Engine.All().Where(o => o.transform.parent == null))
                {
                    Show(root.transform, "");
                }
                return;
            case "quit":
                Application.Quit();
                return;
            case "key":
                // The name must match a KeyCode member. The key counts as down only in the frame
                // run below, since Frame clears Input.down at its end.
                Engine.Press(Enum.Parse<KeyCode>(rest));
                break;
            case "type":
                string[] field = rest.Split(' ', 2);
                // Find skips objects under inactive parents, so a field in a closed panel fails
                // with a printed error. A field name with no text after it sets the field empty.
                GameObject.Find(field[0]).GetComponent<InputField>().text = field.Length > 1 ? field[1] : "";
                break;
            case "hurt":
                // Subtracts with no limit, so a negative amount adds hit points.
                Object.FindObjectOfType<FPSPlayer>().hitPoints -= float.Parse(rest, CultureInfo.InvariantCulture);
                break;
            case "kill":
                // Only the exact word head counts as a head shot.
                Kill(rest == "head");
                break;
            default:
                Call(words[0], rest);
                break;
        }
        Engine.Frame(FrameLength);
    }

    /// <summary>An enemy dies as the kit's enemy script reports it to GameManager.</summary>
    static void Kill(bool head)
    {
        GameManager game = Object.FindObjectOfType<GameManager>();
        // FindObjectOfType skips inactive objects, so each kill picks the next enemy still active,
        // and deactivating it takes it out of later searches. With none left, this line throws
        // before any counter changes.
        Object.FindObjectOfType<NPCAttack>().gameObject.SetActive(false);
        GameManager.enemiesKilled++;
        if (head)
        {
            // Head shots are counted on top of the kill, so enemiesKilled includes them.
            GameManager.headShots++;
            game.HeadShotAnim();
        }
        game.EnemyCount();
    }

    /// <summary>Type.Method [arg] on the active component of that type, as its button or toggle would.</summary>
    static void Call(string target, string arg)
    {
        // A target of the form Type.Method splits into a type name and a method name. A command
        // with no dot fails on parts[1], and its error is printed.
        string[] parts = target.Split('.');
        // Assembly.GetType takes the full type name and gives null when it finds nothing.
        Type type = typeof(Program).Assembly.GetType(parts[0]) ?? throw new Exception("no type " + parts[0]);
        // Only components on active objects count, and the first one found is used.
        Object component = Object.FindObjectOfType(type) ?? throw new Exception("no active " + parts[0]);
        MethodInfo method = type.GetMethod(parts[1]) ?? throw new Exception("no method " + target);
        // Every parameter gets the same argument. A GameObject parameter gets the active object of
        // that name and a Button parameter gets that object's Button. Any other type gets the text
        // converted, so "3" becomes 3 for an int. A method without parameters ignores arg.
        object[] args = method.GetParameters().Select(p =>
            p.ParameterType == typeof(GameObject) ? GameObject.Find(arg)
            : p.ParameterType == typeof(Button) ? GameObject.Find(arg).GetComponent<Button>()
            : Convert.ChangeType(arg, p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        method.Invoke(component, args);
    }

    /// <summary>
    /// Prints an active object with the state of its components, then its children two spaces
    /// deeper.
    /// </summary>
    static void Show(Transform t, string indent)
    {
        GameObject o = t.gameObject;
        // Tests activeSelf, so an inactive object hides its whole subtree even when its children
        // are active themselves.
        if (!o.activeSelf)
        {
            return;
        }
        string line = indent + o.name;
        // Objects at the origin show no position.
        if (!t.position.Equals(default(Vector3))) line += " at " + t.position;
        if (o.GetComponent<Text>() is Text text) line += " \"" + text.text + "\"";
        if (o.GetComponent<InputField>() is InputField input) line += " input \"" + input.text + "\"";
        if (o.GetComponent<Slider>() is Slider slider) line += " slider " + slider.value.ToString("0.00");
        if (o.GetComponent<Image>() is Image image) line += " fill " + image.fillAmount.ToString("0.00");
        if (o.GetComponent<Toggle>() is Toggle toggle) line += toggle.isOn ? " on" : " off";
        // Audio shows only when muted and weapons only when owned, so the line lists just what
        // differs from the default.
        if (o.GetComponent<AudioSource>() is AudioSource audio && audio.mute) line += " muted";
        if (o.GetComponent<FPSPlayer>() is FPSPlayer player) line += " hp " + player.hitPoints + "/" + player.maximumHitPoints;
        if (o.GetComponent<WeaponBehavior>() is WeaponBehavior weapon && weapon.haveWeapon) line += " owned, ammo " + weapon.ammo;
        // Every Renderer is expected to carry a material; _WaveOffset reads as the zero vector
        // until something sets it.
        if (o.GetComponent<Renderer>() is Renderer renderer) line += " wave offset " + renderer.sharedMaterial.GetVector("_WaveOffset");
        // Each disabled behaviour is listed by its type name.
        foreach (Behaviour off in o.GetComponents<Behaviour>().Where(b => !b.enabled))
        {
            line += " (" + off.GetType().Name + " off)";
        }
        Console.WriteLine(line);
        for (int i = 0; i < t.childCount; i++)
        {
            Show(t.GetChild(i), indent + "  ");
        }
    }

    /// <summary>
    /// The constructor places the object at the root, and setting parent moves it under the parent.
    /// SetActive's Refresh does nothing while a scene builds, so a builder's objects wake only
    /// after the builder finishes.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject o = new GameObject(name);
        if (parent != null)
        {
            o.transform.parent = parent.transform;
        }
        o.SetActive(active);
        return o;
    }

    /// <summary>
    /// Creates the object and returns its single added component.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new()
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    static GameObject LoadingPanel(GameObject parent = null)
    {
        // The panel starts inactive, and its Loading script gets the slider on the same object.
        Slider slider = Add<Slider>("LoadingPanel", parent, false);
        slider.gameObject.AddComponent<Loading>().slider = slider;
        return slider.gameObject;
    }

    /// <summary>
    /// Shared by MainMenu and Store.
    /// </summary>
    static void Header()
    {
        Label("WarCash", null);
        Label("GoldCoins", null);
        Add<AudioSource>("Music");
    }

    static void MainMenu()
    {
        MenuManager menu = Add<MenuManager>("MenuManager");
        menu.gameObject.AddComponent<AudioSource>();
        menu.buttonClick = new AudioClip();
        menu.loadingPanel = LoadingPanel();
        // Panels start inactive. The toggles sit under SettingPanel and the name input under
        // ProfilePanel, so GameObject.Find and the type command reach them only while that panel
        // is active.
        menu.settingPanel = Obj("SettingPanel", null, false);
        menu.rateUsPanel = Obj("RateUsPanel", null, false);
        menu.moreGamesPanel = Obj("MoreGamesPanel", null, false);
        menu.profilePanel = Obj("ProfilePanel", null, false);
        menu.quitPanel = Obj("QuitPanel", null, false);
        menu.playerName = Add<InputField>("NameInput", menu.profilePanel);
        menu.profileName = Label("ProfileName", null);
        menu.music = Add<Toggle>("MusicToggle", menu.settingPanel);
        menu.sound = Add<Toggle>("SoundToggle", menu.settingPanel);
        menu.lowGraphics = Add<Toggle>("LowGraphicsToggle", menu.settingPanel);
        menu.midGraphics = Add<Toggle>("MidGraphicsToggle", menu.settingPanel);
        menu.highGraphics = Add<Toggle>("HighGraphicsToggle", menu.settingPanel);
        Header();
        QualityManager quality = Add<QualityManager>("QualityManager");
        quality.qualityPanel = Obj("QualityPanel", null, false);
        // One button per quality name, six with the QualitySettings names shown, named by index 0
        // to 5, each with a Text child.
        quality.QualityButtons = new Button[QualitySettings.names.Length];
        for (int i = 0; i < quality.QualityButtons.Length; i++)
        {
            quality.QualityButtons[i] = Add<Button>(i.ToString(), quality.qualityPanel);
            Label("Text", quality.QualityButtons[i].gameObject);
        }
    }

    static void LevelSelection()
    {
        LevelSelectionCOntroller controller = Add<LevelSelectionCOntroller>("LevelSelectionController");
        controller.gameObject.AddComponent<AudioSource>();
        controller.loading = Obj("Loading", null, false);
        // The loading slider and the level loader both sit under the inactive Loading object, and
        // the loader is itself inactive, so each stays off until switched on.
        LoadingPanel(controller.loading);
        LevelLoading loader = Add<LevelLoading>("LevelLoader", controller.loading, false);
        loader.loading = loader.gameObject.AddComponent<Image>();
        loader.loadTxt = Label("Percent", loader.gameObject);
        loader.speed = 1;
        loader.loadScene = Mission;
        // Fifteen icons, Level1 to Level15, each given its level number and a Lock child.
        for (int i = 1; i <= 15; i++)
        {
            Button icon = Add<Button>("Level" + i);
            icon.gameObject.AddComponent<LevelIconController>().level = i;
            Obj("Lock", icon.gameObject);
        }
        Add<AudioSource>("Music");
    }

    /// <summary>
    /// Each weapon's info panel: child 0 the buy-weapon button with its price, child 1 the
    /// buy-bullets panel with "amount", "ammo" and the bullets button.
    /// </summary>
    static void Store()
    {
        StoreManagement store = Add<StoreManagement>("StoreManagement");
        store.gameObject.AddComponent<AudioSource>();
        store.buttonClick = new AudioClip();
        store.weaponPanel = Obj("WeaponPanel");
        store.weaponLabel = Label("WeaponLabel", store.weaponPanel);
        GameObject noInventory = Label("NoInventoryText", store.weaponPanel, "No inventory").gameObject;
        GameObject models = Obj("Models");
        // Model objects start inactive and follow WeaponNames order, so weapons[i] matches
        // weaponInfoPanels[i].
        store.weapons = WeaponNames.Select(w => Obj(w, models, false)).ToArray();
        store.weaponInfoPanels = new GameObject[WeaponNames.Length];
        for (int i = 0; i < WeaponNames.Length; i++)
        {
            string w = WeaponNames[i];
            GameObject panel = store.weaponInfoPanels[i] = Obj(w, store.weaponPanel, false);
            UIGunManagment gun = panel.AddComponent<UIGunManagment>();
            // All info panels share the one NoInventoryText object.
            panel.AddComponent<NoInventory>().NoInvetoryTxt = noInventory;
            // The Pistol starts with its buy button inactive and its bullets panel active; every
            // other weapon starts the other way round.
            gun.buyWeaponPanel = Add<Button>("Buy" + w, panel, w != "Pistol").gameObject;
            Label("Price", gun.buyWeaponPanel, WeaponPrices[i]);
            gun.buyBulletsPanel = Obj(w + "Bullets", panel, w == "Pistol");
            Label("amount", gun.buyBulletsPanel, "100");
            gun.ammo = Label("ammo", gun.buyBulletsPanel, "0");
            Label("Text", Add<Button>("Add" + w + "Bullets", gun.buyBulletsPanel).gameObject, "+30");
        }
        store.GrenadePanel = Obj("GrenadePanel", null, false);
        store.FirstAidPanel = Obj("FirstAidPanel", null, false);
        GameObject kit = Obj("FirstAidKit", store.FirstAidPanel);
        Label("Text", kit, "50");
        Add<Button>("BuyFirstAid", kit);
        store.firstAidStockTxt = Label("FirstAidStock", store.FirstAidPanel);
        store.profileName = Label("ProfileName", null);
        store.moreGamesPanel = Obj("MoreGamesPanel", null, false);
        store.freeGoldPanel = Obj("FreeGoldPanel", null, false);
        store.freeCashPanel = Obj("FreeCashPanel", null, false);
        store.outOfGoldPanel = Obj("OutOfGoldPanel", null, false);
        store.outOfCashPanel = Obj("OutOfCashPanel", null, false);
        store.videoNotAvailablePanel = Obj("VideoNotAvailablePanel", null, false);
        store.loading = LoadingPanel();
        Header();
    }

    /// <summary>The gameplay scene; the fade and head-shot prefabs sit under an inactive holder, out of play.</summary>
    static void Game()
    {
        GameManager game = Add<GameManager>("GameManager");
        game.gameObject.AddComponent<AudioSource>();
        game.Player = Obj("Player");
        game.FPSPlayerComponent = game.Player.AddComponent<FPSPlayer>();
        game.weapons = game.Player.AddComponent<PlayerWeapons>();
        // One WeaponBehavior child of Player per weapon, in WeaponNames order.
        game.weapons.weaponOrder = WeaponNames.Select(w => Add<WeaponBehavior>(w, game.Player).gameObject).ToArray();
        game.spawnPoint = new GameObject[10];
        game.level = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            game.spawnPoint[i] = Obj("SpawnPoint" + (i + 1));
            // Spawn points lie along one line at x = 100, 200, ... 1000.
            game.spawnPoint[i].transform.position = new Vector3(100 * (i + 1), 0, 0);
            game.level[i] = Obj("Level" + (i + 1), null, false);
            // Enemies per level are 2 + i % 3, so levels 1 to 10 get 2, 3, 4, 2, 3, 4, 2, 3, 4, 2.
            for (int j = 0; j < 2 + i % 3; j++)
            {
                Add<NPCAttack>("Enemy" + (j + 1), game.level[i]);
            }
        }
        Label("EnemyCountText", null);
        game.timeRemaining = Label("Timer", null);
        game.timeRemaining.gameObject.AddComponent<Timer>();
        game.healTxt = Label("FirstAidStock", null);
        game.PausePanel = Obj("PausePanel", null, false);
        game.LevelCompletePanel = Obj("LevelCompletePanel", null, false);
        game.enemiesKilledTxt = Label("EnemiesKilled", game.LevelCompletePanel);
        game.HeadShotsTxt = Label("HeadShots", game.LevelCompletePanel);
        game.timeRemainingTxt = Label("Time", game.LevelCompletePanel);
        game.warCashTxt = Label("WarCashReward", game.LevelCompletePanel);
        game.goldCoinTxt = Label("GoldCoinsReward", game.LevelCompletePanel);
        game.GameOverPanel = Obj("GameOverPanel", null, false);
        game.loadingPanel = LoadingPanel();
        GameObject camera = Obj("Camera");
        game.bloomOptimized = camera.AddComponent<BloomOptimized>();
        game.colorCorrection = camera.AddComponent<ColorCorrectionCurves>();
        game.sunShafts = camera.AddComponent<SunShafts>();
        game.fog = camera.AddComponent<GlobalFog>();
        Add<AudioSource>("Music");
        // Children of the inactive holder never run. Instantiate copies them as active roots, so
        // only the copies take part.
        GameObject prefabs = Obj("Prefabs", null, false);
        game.levelLoadFadeObj = Add<LevelLoadFade>("LevelLoadFade", prefabs).gameObject;
        game.headShotAnim = Label("HeadShot", prefabs, "HEADSHOT").gameObject;
        Renderer water = Add<Renderer>("Water");
        // The material holds the wave values under the names set here; show prints only
        // _WaveOffset.
        water.sharedMaterial = new Material();
        water.sharedMaterial.SetVector("WaveSpeed", new Vector4(10, 5, -8, -4));
        water.sharedMaterial.SetFloat("_WaveScale", 0.05f);
        water.gameObject.AddComponent<WaterBasic>();
    }
}
