// The start: does Unity's part for the game. It builds the scene as the Unity scene wires it, then
// runs frames of 1/60 s and plays the game from commands typed on standard input.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using TMPro.Examples;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public static class GameScene
{
    public const float Frame = 1 / 60f;
    public const string Help = "commands: wait S | tap X... | press start|restart|next|theme|close|item N | ad Finished|Skipped|Failed | bench TYPE COUNT";
    public static ThemeItemBtn[] items;
    static UIBaseSH[] panels;

    public static void Load()
    {
        Engine.Reset();
        UnityEngine.Random.InitState(1);
        Screen.width = 1080;
        DataBus.Instance = new DataBus();

        var ctrl = Make<Ctrl>("ctrl");
        var ui = ctrl.uI = ctrl.gameObject.AddComponent<UICtrl>();
        ctrl.ADM = ctrl.gameObject.AddComponent<ADManager>();
        var cmr = ctrl.CMR = ctrl.gameObject.AddComponent<ColorManager>();
        var smr = ctrl.SMR = ctrl.gameObject.AddComponent<SoundManager>();
        smr.startMusic = Make<AudioSource>("start music");
        smr.gamingMusic = Make<AudioSource>("gaming music");
        smr.failedSound = Make<AudioSource>("failed sound");
        smr.passedLevelSound = Make<AudioSource>("passed level sound");
        ctrl.firstStartUI = new GameObject("tutorial");
        ctrl.firstStartUI.SetActive(false);

        panels = new[]
        {
            ui.startUIBestScoreAndTitle = Panel("start", 3, 12),
            ui.startUIBottomBtns = Panel("start buttons", -3, -12),
            ui.gameUIScoreAndLevel = Panel("gaming", 4, 12),
            ui.endUIContinueAndRemoveAD = Panel("ending", 0, -12),
            ui.passedLevelUI = Panel("passed", 2, 12),
            ui.themeGroup = Panel("theme", 0, -20),
        };
        ui.startBtn = Make<BtnScaling>("start button", ui.startUIBottomBtns.transform);
        ui.bestScore = Make<RotateLoop>("best score", ui.startUIBestScoreAndTitle.transform);
        ui.extraLife = Make<Image>("extra life", ui.endUIContinueAndRemoveAD.transform).gameObject;
        ui.videoImage = Make<Image>("video image", ui.endUIContinueAndRemoveAD.transform).gameObject;
        ui.next = Make<Image>("next", ui.endUIContinueAndRemoveAD.transform).gameObject;
        ui.next.SetActive(false);
        ui.continueBtn = Make<BtnScaling>("continue button", ui.endUIContinueAndRemoveAD.transform);
        ui.themeUIBgBtn = new GameObject("theme background button");
        ui.themeUIBgBtn.SetActive(false);

        var white = Player("white player", true, 0.6f);
        var black = Player("black player", false, -0.6f);
        ctrl.whiteJump = white.GetComponent<Jump>();
        ctrl.blackJump = black.GetComponent<Jump>();
        var obstacles = Make<ObstacleManager>("obstacles");
        obstacles.gameObject.AddComponent<Pool>();
        obstacles.obstacleWhite = Obstacle("obstacleWhite", 0.6f);
        obstacles.obstacleBlack = Obstacle("obstacleBlack", -0.6f);

        cmr.upBg = Make<Renderer>("top background");
        cmr.bottomBg = Make<Renderer>("bottom background");
        cmr.upPlayerBody = white.rer;
        cmr.upPlayerHead = white.headRenderer;
        cmr.bottomPlayerBody = black.rer;
        cmr.bottomPlayerHead = black.headRenderer;
        cmr.upObstacle = obstacles.obstacleWhite.GetComponent<Renderer>();
        cmr.bottomObstacle = obstacles.obstacleBlack.GetComponent<Renderer>();
        // Every other field is a UI element of its own name.
        foreach (var field in typeof(ColorManager).GetFields())
            if (field.GetValue(cmr) == null && field.FieldType != typeof(string))
                field.SetValue(cmr, new GameObject(field.Name).AddComponent(field.FieldType));

        items = new[]
        {
            Item("classic", "FFFFFF", "000000", "000000", "FFFFFF"),
            Item("sea", "D8ECF3", "1B3A4B", "1B3A4B", "D8ECF3"),
            Item("forest", "E4F0D0", "2F4A2A", "2F4A2A", "E4F0D0"),
        };
        var adLock = Make<ThemeItemLockBtn>("ad lock", items[1].transform);
        adLock.isADBtn = true;
        adLock.totalPassTimes = 2;
        adLock.txt = Make<Text>("ad lock count", adLock.transform);
        var levelLock = Make<ThemeItemLockBtn>("level lock", items[2].transform);
        levelLock.isLevelLock = true;
        levelLock.reachLevel = 2;
    }

    static T Make<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        return go.AddComponent<T>();
    }

    static UIBaseSH Panel(string name, float y, float hideY)
    {
        var panel = Make<UIBaseSH>(name);
        panel.primaryLocation = new Vector3(0, y);
        panel.hideLocation = new Vector3(0, hideY);
        return panel;
    }

    // A jump of height 2 over 0.5 s clears an obstacle 0.9 to 1.6 units away at the tap.
    static CheckHit Player(string name, bool isWhite, float y)
    {
        var hit = Make<CheckHit>(name);
        hit.isWhite = isWhite;
        hit.transform.position = new Vector3(0, y);
        hit.gameObject.AddComponent<Jump>().height = isWhite ? 2 : -2;
        hit.gameObject.AddComponent<Collider>().size = new Vector3(0.5f, 1, 1);
        hit.rer = hit.gameObject.AddComponent<Renderer>();
        hit.headRenderer = Make<Renderer>(name + " head", hit.transform);
        return hit;
    }

    // An inactive original that the pool copies.
    static GameObject Obstacle(string tag, float y)
    {
        var obstacle = Make<Collider>(tag);
        obstacle.size = new Vector3(0.5f, 1, 1);
        obstacle.gameObject.tag = tag;
        obstacle.transform.position = new Vector3(0, y);
        obstacle.gameObject.AddComponent<Renderer>();
        obstacle.gameObject.SetActive(false);
        return obstacle.gameObject;
    }

    static ThemeItemBtn Item(string name, string color1, string color2, string color3, string color4)
    {
        var item = Make<ThemeItemBtn>(name, panels[5].transform);
        item.itemName = name;
        item.color1 = color1;
        item.color2 = color2;
        item.color3 = color3;
        item.color4 = color4;
        return item;
    }

    // Runs one command and the frames it takes; false for an unknown one.
    public static bool Command(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        Ctrl ctrl = Ctrl.Instance;
        switch (w.Length == 0 ? "" : w[0] + (w[0] == "press" && w.Length > 1 ? " " + w[1] : ""))
        {
            case "wait":
                for (int i = (int)Math.Round(Number(w[1]) / Frame); i > 0; i--)
                    Engine.Frame(Frame);
                return true;
            case "tap":
                Input.touches = w.Skip(1).Select(x => new Touch { phase = TouchPhase.Began, position = new Vector2(Number(x), 0) }).ToArray();
                break;
            case "press start":
                // The tutorial's button hides it and starts.
                ctrl.firstStartUI.SetActive(false);
                ctrl.StartGame();
                break;
            case "press restart":
                ctrl.RestartGame();
                break;
            case "press next":
                ctrl.NextAndExtraLife();
                break;
            case "press theme":
                ctrl.uI.ShowthemeUI();
                break;
            case "press close":
                ctrl.uI.HidethemeUI();
                break;
            case "press item":
                ThemeItemBtn item = items[(int)Number(w[2])];
                ThemeItemLockBtn[] locks = item.GetComponentsInChildren<ThemeItemLockBtn>(false);
                if (locks.Length > 0)
                    locks[0].OnClick();
                else
                    item.OnClick();
                break;
            case "ad":
                Advertisement.End((ShowResult)Enum.Parse(typeof(ShowResult), w[1]));
                break;
            case "bench":
                var bench = new GameObject("bench").AddComponent<Benchmark03>();
                bench.SpawnType = (int)Number(w[1]);
                bench.NumberOfNPC = (int)Number(w[2]);
                bench.TheFont = new Font();
                Engine.Frame(Frame);
                var pro = UnityEngine.Object.FindObjectsOfType<TextMeshPro>().Select(t => $"TextMeshPro \"{t.text}\" {t.fontSize} {t.color}");
                var mesh = UnityEngine.Object.FindObjectsOfType<TextMesh>().Select(t => $"TextMesh \"{t.text}\" {t.fontSize} {t.color}");
                foreach (var label in pro.Concat(mesh).GroupBy(s => s))
                    Console.WriteLine($"bench: {label.Count()} x {label.Key}");
                return true;
            default:
                return false;
        }
        Engine.Frame(Frame);
        return true;
    }

    static float Number(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    public static string State()
    {
        DataBus d = DataBus.Instance;
        Ctrl c = Ctrl.Instance;
        var shown = panels.Where(p => Math.Abs(p.transform.position.y - p.primaryLocation.y) < Math.Abs(p.transform.position.y - p.hideLocation.y))
            .Select(p => p.gameObject.name).Concat(c.firstStartUI.activeSelf ? new[] { "tutorial" } : new string[0]);
        var obstacles = Pool.Instance.objects.Where(o => o.activeSelf)
            .Select(o => (o.tag == "obstacleWhite" ? "white@" : "black@") + o.transform.position.x.ToString("0.0", CultureInfo.InvariantCulture));
        var locks = items.SelectMany(i => i.GetComponentsInChildren<ThemeItemLockBtn>(true))
            .Select(l => !l.gameObject.activeSelf ? "open" : l.isADBtn ? l.txt.text : "locked");
        return $"starting={d.starting} gaming={d.gaming} ending={d.ending} score={d.Score} best={d.BestScore} level={d.Level} "
            + $"toCome={d.obsRestCount} jumpSpeed={d.JumpSpeed:0.00} white={c.whiteJump.transform.position.y:0.00} "
            + $"black={c.blackJump.transform.position.y:0.00} panels=[{string.Join(",", shown)}] obstacles=[{string.Join(" ", obstacles)}] "
            + $"bottom={c.CMR.bottomBg.sharedMaterial.color} locks=[{string.Join(",", locks)}]";
    }
}

public static class Program
{
    public static void Main()
    {
        GameScene.Load();
        Engine.Frame(GameScene.Frame);
        Console.WriteLine(GameScene.State());
        string line;
        while ((line = Console.ReadLine()) != null)
            Console.WriteLine(GameScene.Command(line) ? GameScene.State() : GameScene.Help);
    }
}
