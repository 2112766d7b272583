// The engine's part of the game, and no more: builds the scene in code (Unity's scene file is not
// here), runs frames, takes typed commands and prints the screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Host
{
    /// <summary>
    /// Fixed seconds that each Frame hands the engine; wait turns seconds into frames with it, so
    /// "wait 2" runs Math.Round(2 / Step) = 60 frames.
    /// </summary>
    public const float Step = 1f / 30f;

    /// <summary>The screen object of each Main.Menu value, in order (WriteMessage has none).</summary>
    static readonly Type[] Screens =
    {
        typeof(MainMenu), typeof(HowToPlay), typeof(Game), typeof(GameMenu), typeof(GameTutorial),
        typeof(GameModeMenu), typeof(Credits), typeof(OptionsMenu), typeof(GameLevelSelection),
        typeof(GameNewsMenu), typeof(LocalizationMenu), typeof(Logo), typeof(MagicMenu), typeof(CartMenu),
        typeof(AdsMenu), typeof(TintColorMenu), null, typeof(AchievementsMenu), typeof(SocialMenu),
        typeof(StatsMenu), typeof(Ads2Menu), typeof(WorldLeaderboardsMenu), typeof(CartPlatformMenu),
        typeof(MessageMenu),
    };

    /// <summary>Array lengths that the scripts' uses need; other arrays get DefaultLength.</summary>
    static readonly Dictionary<string, int> Lengths = new Dictionary<string, int>
    {
        { "Indicators", 4 }, { "Links", 4 }, { "Objects", 20 }, { "MagicMenu.Hints", 4 }, { "HintButtons", 4 },
        { "Offers", Main.products.Length }, { "CartMenu.Buttons", Main.products.Length }, { "Sprites", 8 },
        { "Victory", 4 }, { "Unlocks", 4 }, { "BackgroundMaterials", 1 },
    };
    /// <summary>
    /// Length of any UnityEngine.Object array that Lengths names neither as "Type.Field" nor by its
    /// bare field name; Fill gives Color arrays 2 instead.
    /// </summary>
    const int DefaultLength = 9;

    /// <summary>The row controller that each list prefab carries.</summary>
    static readonly Dictionary<string, Type> Rows = new Dictionary<string, Type>
    {
        { "LocalizationMenu.Prefab", typeof(LangItemController) },
        { "GameLevelSelection.PrefabLevel", typeof(ListItemController) },
        { "AchievementsMenu.Prefab", typeof(AchievementController) },
        { "WorldLeaderboardsMenu.Prefab", typeof(WorldStatsController) },
        { "WorldLeaderboardsMenu.PrefabHeader", typeof(WorldStatsController) },
        { "WorldLeaderboardsMenu.PrefabHighScore", typeof(HighScoreController) },
        { "WorldLeaderboardsMenu.PrefabHighScoreHeader", typeof(HighScoreController) },
        { "MessageMenu.Prefab", typeof(MessageController) },
        { "TintColorMenu.Prefab0", typeof(TintColorItemController) },
        { "TintColorMenu.Prefab1", typeof(TintColorItemControllerRandom) },
    };

    /// <summary>
    /// Counts every Color that Make hands out, across all screens, so hues differ: the n-th gets
    /// hue (n * 0.27) % 1, e.g. n = 1 gives 0.27 and n = 4 gives 0.08.
    /// </summary>
    int colorSeed;

    public Main Main { get; private set; }
    /// <summary>
    /// Mirrors Engine.QuitRequested; once it is set, Frame does nothing, wait stops early and
    /// Program stops reading commands.
    /// </summary>
    public bool Quit { get { return Engine.QuitRequested; } }

    /// <summary>
    /// Builds the scene in a fixed order: Root with the game's services, the camera, one object per
    /// Main.Menu value, the two boards, then every public field filled, and only then
    /// Engine.LoadScene. A null server keeps Localization's own default address.
    /// </summary>
    public Host(string dataPath, string server = null)
    {
        Application.persistentDataPath = dataPath;
        var root = new GameObject("Root");
        var quotes = root.AddComponent<Quotes>();
        // Quotes.txt must sit next to the host's binaries; File.ReadAllText throws when it is
        // missing, and then no Host is built.
        quotes.text = new TextAsset(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Quotes.txt")));
        var localization = root.AddComponent<Localization>();
        if (server != null) localization.Server = server;
        root.AddComponent<Resources>();
        root.AddComponent<Audio>();
        var logic = root.AddComponent<Logic>();
        Main = root.AddComponent<Main>();

        var camera = new GameObject("Camera").AddComponent<Camera>();
        Camera.main = camera;

        var menus = new GameObject[Screens.Length];
        for (int i = 0; i < Screens.Length; i++)
        {
            // Each object is named after the Main.Menu value of its index, so Screens must follow
            // Main.Menu's order; the null slot still gets an object, just no screen component.
            menus[i] = new GameObject(((Main.Menu)i).ToString());
            menus[i].SetActive(i == (int)Main.Menu.Play || i == (int)Main.Menu.Tutorials);
            if (Screens[i] != null) menus[i].AddComponent(Screens[i]);
        }
        Main.Menus = menus;
        // Games[0] is the tutorial board and Games[1] the play board; Drag picks between them by
        // this order.
        logic.Games = new[] { Tutorial(menus[(int)Main.Menu.Tutorials]), Board(menus[(int)Main.Menu.Play]) };

        var objects = new[] { root, camera.gameObject }.Concat(menus).ToArray();
        // Runs after the boards are built, so the arrays and hint scripts they set are already
        // live and Fill leaves them as they are.
        foreach (var go in objects) FillTree(go);
        // The world leaderboard's lists sit in their sections, which OnToggleSection shows in turn.
        var world = menus[(int)Main.Menu.Leaderboards].GetComponent<WorldLeaderboardsMenu>();
        world.ContentPanel.transform.SetParent(world.AchievementsSection.transform);
        world.ContentPanelHighScore.transform.SetParent(world.HighScoreSection.transform);
        // Only Root, the camera and the menus are passed; boards, tiles and filled children reach
        // the engine as their descendants.
        Engine.LoadScene(objects);
    }

    GameObject Board(GameObject play)
    {
        var game = play.GetComponent<Game>();
        // The out arguments write the tile renderers and both text arrays straight into Game's
        // public fields, ahead of FillTree.
        var board = Tiles(play, typeof(Item), out game.SpriteObjects, out game.TextObjects, out game.TextShadowObjects);
        game.HintScript = Child(board, "Hint").AddComponent<Hint>();
        game.HintScript.Objects = Renderers(game.HintScript.gameObject, "hint", 20);
        return board;
    }

    GameObject Tutorial(GameObject tutorials)
    {
        var game = tutorials.GetComponent<GameTutorial>();
        var board = Tiles(tutorials, typeof(ItemTutorial), out game.SpriteObjects, out game.TextObjects, out game.TextShadowObjects);
        game.SpriteObjectsBackground = Renderers(board, "background", Logic.NbrObjects);
        game.Links = Enumerable.Range(0, 4).Select(i => Child(board, "link" + i)).ToArray();
        foreach (var link in game.Links) link.AddComponent<MeshRenderer>();
        game.HintTutorialScript = Child(board, "HintTutorial").AddComponent<HintTutorial>();
        game.HintTutorialScript.Objects = Renderers(game.HintTutorialScript.gameObject, "hint", 20);
        return board;
    }

    /// <summary>The 3x3 tiles objN: renderer, drag script, collider, then the number and its shadow.</summary>
    GameObject Tiles(GameObject screen, Type item, out SpriteRenderer[] sprites, out TextMesh[] numbers, out TextMesh[] shadows)
    {
        var board = Child(screen, "Board");
        sprites = new SpriteRenderer[Logic.NbrObjects];
        numbers = new TextMesh[Logic.NbrObjects];
        shadows = new TextMesh[Logic.NbrObjects];
        for (int i = 0; i < Logic.NbrObjects; i++)
        {
            var tile = Child(board, "obj" + i);
            // Tiles go row by row, 2 units apart and centred on the board: i % 3 is the column and
            // i / 3 the row, so obj0 sits at (-2, 2), obj4 at (0, 0) and obj8 at (2, -2).
            tile.transform.position = new Vector3((i % 3 - 1) * 2f, (1 - i / 3) * 2f, 0);
            sprites[i] = tile.AddComponent<SpriteRenderer>();
            tile.AddComponent(item);
            tile.AddComponent<BoxCollider2D>();
            numbers[i] = Child(tile, "number" + i).AddComponent<TextMesh>();
            shadows[i] = Child(tile, "shadow" + i).AddComponent<TextMesh>();
        }
        return board;
    }

    SpriteRenderer[] Renderers(GameObject parent, string prefix, int count)
    {
        return Enumerable.Range(0, count).Select(i => Child(parent, prefix + i).AddComponent<SpriteRenderer>()).ToArray();
    }

    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go;
    }

    void FillTree(GameObject go)
    {
        // Fills this object's components first and only then walks its children, so children that
        // Fill has just attached are visited too; Fill skips fields already set, so a second visit
        // changes nothing.
        foreach (var c in go.GetComponents<Component>()) Fill(c);
        foreach (Transform child in go.transform) FillTree(child.gameObject);
    }

    /// <summary>Gives every public field the scene would have set a plain object of its type.</summary>
    void Fill(Component c)
    {
        var type = c.GetType();
        foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            var value = f.GetValue(c);
            // Non-empty arrays and any non-null value that is no UnityEngine.Object (numbers,
            // strings, structs) are kept; null fields and empty arrays go on to be filled.
            if (value is Array a ? a.Length > 0 : value != null && !(value is UnityEngine.Object)) continue;
            // A live Unity object is kept; one whose bool check is false is replaced.
            if (value is UnityEngine.Object o && o) continue;
            // The owner-qualified key, e.g. "CartMenu.Buttons", lets Lengths and Rows tell apart
            // fields that share a name on different screens.
            string key = type.Name + "." + f.Name;
            if (f.FieldType.IsArray)
            {
                var element = f.FieldType.GetElementType();
                if (element != typeof(Color) && !typeof(UnityEngine.Object).IsAssignableFrom(element)) continue;
                // Length order: 2 for Color arrays, then the "Type.Field" entry, then the bare
                // field name, then 9; e.g. CartMenu.Buttons gets Main.products.Length and any
                // HintButtons field gets 4.
                int n = element == typeof(Color) ? 2 : Lengths.TryGetValue(key, out var k) ? k : Lengths.TryGetValue(f.Name, out k) ? k : DefaultLength;
                var array = Array.CreateInstance(element, n);
                // Elements are named field plus index, e.g. Sprites0 to Sprites7, and all of them
                // carry the field's key.
                for (int i = 0; i < n; i++) array.SetValue(Make(c.gameObject, element, f.Name + i, key), i);
                f.SetValue(c, array);
            }
            else if (typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType))
                f.SetValue(c, Make(c.gameObject, f.FieldType, f.Name, key));
        }
    }

    object Make(GameObject holder, Type type, string name, string key)
    {
        if (type == typeof(Color)) return Color.HSVToRGB((colorSeed++ * 0.27f) % 1f, 0.6f, 0.8f);
        // Blank art, named after its slot (e.g. HintSprites3) so that what a renderer shows can be told.
        if (type == typeof(Sprite)) return new Sprite { name = name };
        if (type == typeof(Material)) return new Material((Shader)null) { name = name };
        if (type == typeof(Shader)) return new Shader { name = name };
        if (type == typeof(AudioClip)) return new AudioClip { name = name };
        if (type == typeof(TextAsset)) return new TextAsset("") { name = name };
        // A GameObject slot whose name starts with Prefab becomes a row built by Prefab from the
        // owner's key, not a child of the holder.
        if (type == typeof(GameObject) && name.StartsWith("Prefab")) return Prefab(key);
        // Every other slot becomes a child of the holder, named after the slot, so Screen and Tap
        // later find its texts and buttons under the current screen.
        var child = Child(holder, name);
        if (type == typeof(GameObject)) return child;
        if (type == typeof(Transform)) return child.transform;
        // A component slot gets a fresh child carrying that component, which is filled in turn, so
        // nested references are filled as deep as they go.
        var component = child.AddComponent(type);
        Fill(component);
        return component;
    }

    /// <summary>A list row asset: a Button, an Image and the row's controller; never in the scene.</summary>
    GameObject Prefab(string key)
    {
        var row = new GameObject(key.Split('.')[1]);
        row.AddComponent<Button>();
        row.AddComponent<Image>();
        // An exact key wins; otherwise trailing 0s and 1s are trimmed, so
        // "WorldLeaderboardsMenu.Prefab1" would map to "WorldLeaderboardsMenu.Prefab". A key found
        // neither way throws KeyNotFoundException.
        var controller = Rows.TryGetValue(key, out var t) ? t : Rows[key.TrimEnd('0', '1')];
        // Runs before the controller is added, so it fills only the Button and the Image.
        FillTree(row);
        var rowController = row.AddComponent(controller);
        // A Button field of the row's controller (MessageController.ButtonAction) is the row itself.
        foreach (var f in controller.GetFields().Where(f => f.FieldType == typeof(Button))) f.SetValue(rowController, row.GetComponent<Button>());
        // The Button fields set just above are live, so Fill skips them and fills only the
        // controller's other fields.
        Fill(rowController);
        return row;
    }

    public GameObject CurrentScreen { get { return Main.GetMenu(Main.GetCurrentMenu()); } }

    /// <summary>Runs one typed command, then prints the screen; returns all that was printed.</summary>
    public string Run(string line)
    {
        // Console output is captured while the command runs, so anything the game writes lands in
        // the returned string ahead of the screen; finally restores the real writer even on error.
        var saved = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Execute(line.Trim());
            output.Write(Screen());
        }
        catch (Exception e)
        {
            // Any failure becomes one error line and the screen is not printed; InnerException
            // unwraps the TargetInvocationException that Click's reflective Invoke wraps around an
            // exception thrown by the game.
            output.WriteLine("error: " + (e.InnerException ?? e).Message);
        }
        finally
        {
            Console.SetOut(saved);
        }
        return output.ToString();
    }

    void Execute(string line)
    {
        // At most three words, so the last one keeps its spaces: "type Name two words" gives field
        // Name and text "two words". An empty line has no words[0] and throws, which Run reports
        // as an error.
        var words = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        // Everything after the command word, used by tap and wait: "tap New Game" gives "New
        // Game".
        string rest = line.Length > words[0].Length ? line.Substring(words[0].Length).Trim() : "";
        switch (words[0])
        {
            // Every command except quit runs one frame afterwards, so its effect shows in the
            // screen printed next.
            case "click": Click(words[1], words.Length > 2 ? words[2] : null); Frame(); break;
            case "tap": Tap(rest); Frame(); break;
            case "drag": Drag(words[1], words[2]); Frame(); break;
            case "type": Type(words[1], words.Length > 2 ? words[2] : ""); Frame(); break;
            case "key": Input.ReleaseKey(KeyCode.Escape); Frame(); break;
            case "touch": Input.ReleaseMouseButton(0); Frame(); break;
            // Seconds become frames, rounded to the nearest, and are parsed with a dot whatever
            // the locale: "wait 0.5" runs 15 frames. A quit during the wait ends it early.
            case "wait": for (int i = (int)Math.Round(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture) / Step); i > 0 && !Quit; i--) Frame(); break;
            case "quit": Application.Quit(); break;
            default: Frame(); break;
        }
        if (Quit) Engine.Quit();
    }

    public void Frame() { if (!Quit) Engine.Frame(Step); }

    void Click(string target, string arg)
    {
        // The target is "Type.Method": the type is found by full name in Main's assembly, and the
        // method is called on the component that FindObjectOfType returns.
        var parts = target.Split('.');
        var type = typeof(Main).Assembly.GetType(parts[0]);
        var component = UnityEngine.Object.FindObjectOfType(type);
        // Overload choice: with no argument the fewest parameters wins, with one argument the
        // count closest to 1; for overloads of 0 and 1 parameters, "click T.M 3" picks the
        // one-parameter form.
        var method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public)
            .Where(m => m.Name == parts[1])
            .OrderBy(m => arg == null ? m.GetParameters().Length : Math.Abs(m.GetParameters().Length - 1)).First();
        // Only the first parameter takes the typed argument; each other parameter gets its
        // declared default.
        var args = method.GetParameters().Select((p, i) => i == 0 && arg != null ? Convert(arg, p.ParameterType) : p.DefaultValue).ToArray();
        method.Invoke(component, args);
    }

    static object Convert(string arg, Type type)
    {
        if (type.IsEnum) return Enum.ToObject(type, int.Parse(arg));
        // Non-enum types convert with the invariant culture, so "1.5" reads as one and a half for
        // a float.
        return System.Convert.ChangeType(arg, type, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>Presses the row that shows TEXT; `#N` presses the N-th row, for rows with no text (tint tiles).</summary>
    void Tap(string text)
    {
        var rows = CurrentScreen.GetComponentsInChildren<Button>();
        if (text.StartsWith("#")) { rows[int.Parse(text.Substring(1)) - 1].onClick.Invoke(); return; }
        // An exact match of a trimmed Text wins over a substring match; with neither, First throws
        // and Run prints an error.
        var row = rows.FirstOrDefault(b => b.gameObject.GetComponentsInChildren<Text>().Any(t => t.text.Trim() == text))
            ?? rows.First(b => b.gameObject.GetComponentsInChildren<Text>().Any(t => t.text.Contains(text)));
        row.onClick.Invoke();
    }

    void Drag(string from, string to)
    {
        var board = Main.GetCurrentMenu() == Main.Menu.Tutorials ? Logic.Instance().Games[0] : Logic.Instance().Games[1];
        // Tiles are found by name among the board's direct children, e.g. "drag obj0 obj4".
        var a = board.transform.Cast<Transform>().First(t => t.name == from).gameObject;
        var b = board.transform.Cast<Transform>().First(t => t.name == to).gameObject;
        // The drop is acted out in order: pointer over the target, then the drag, the overlap with
        // the target's collider, and the release.
        Input.mousePosition = b.transform.position;
        Engine.SendMessage(a, "OnMouseDrag");
        Engine.SendMessage(a, "OnTriggerStay2D", b.GetComponent<Collider2D>());
        Engine.SendMessage(a, "OnMouseUp");
    }

    void Type(string field, string text)
    {
        // The first InputField whose object has the given name gets its text set directly; if
        // there is none, First throws.
        CurrentScreen.GetComponentsInChildren<InputField>().First(f => f.name == field).text = text;
    }

    /// <summary>The current menu, the background colour and every visible, non-empty text under the screen.</summary>
    public string Screen()
    {
        var sb = new StringBuilder();
        sb.AppendLine("== " + Main.GetCurrentMenu() + " == background " + Main.BackgroundColor);
        if (Main.GetCurrentMenu() == Main.Menu.Count) return sb.ToString();
        foreach (var c in CurrentScreen.GetComponentsInChildren<Component>())
        {
            // A Text counts only while enabled, a TextMesh whether enabled or not; both also need
            // an active object.
            string text = c is Text t && t.enabled ? t.text : c is TextMesh m ? m.text : null;
            if (!string.IsNullOrEmpty(text) && c.gameObject.activeInHierarchy)
                sb.AppendLine(c.name + ": " + text.Replace("\n", "\\n"));
        }
        return sb.ToString();
    }
}
