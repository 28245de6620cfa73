// The start of the game here, standing in for the Unity player: it builds the scenes and prefabs
// that Unity would load from the game's assets (the fewest objects the scripts need, blank art),
// sets each script's [SerializeField] fields as Unity's serializer would, runs the steps and takes
// typed commands: click NAME, key escape, wait SECONDS, show, exit.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Player
{
    // Steps run after each command, so that a closing box or a scene load completes.
    private const int SETTLE_STEPS = 10;
    private const string TICK = "tick";
    private static readonly string[] FRUITS = { "BAR", "SEVEN", "STAR", "MELON", "BELL", "LEMON", "ORANGE", "GRAPE" };
    private static int placed;

    public static void Main()
    {
        Console.Write(start());
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null && line.Trim() != "exit")
        {
            Console.Write(command(line));
        }
    }

    public static string start()
    {
        Engine.scenes["StartScene"] = startScene;
        Engine.scenes["MenuScene"] = menuScene;
        Engine.scenes["Gameplay"] = gameplay;
        Engine.prefab("Quitbox", () => box<QuitBoxController>("Quitbox"));
        Engine.prefab("GuideBox", () => box<GuideController>("GuideBox"));
        Engine.prefab("SaveMeBox", () => box<SaveMeBoxController>("SaveMeBox"));
        Engine.prefab("TipBox", () => box<TipBoxController>("TipBox"));
        Engine.prefab("Ratebox", () => box<RateBoxController>("Ratebox"));
        Engine.prefab("SettingBox", () => box<SettingBoxController>("SettingBox"));
        Engine.prefab("privacy", privacy);
        Engine.prefab("lightPrefab", () => ((Animator)make(typeof(Animator), "lightPrefab", null)).gameObject);
        Engine.prefab("coinButton", () =>
        {
            Button coin = (Button)make(typeof(Button), "coinButton", null);
            coin.gameObject.AddComponent<Animator>();
            return coin.gameObject;
        }).AddComponent<Button>();
        Engine.start("StartScene");
        return settle();
    }

    public static string command(string line)
    {
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string argument = words.Length > 1 ? words[1].Trim() : "";
        double seconds;
        if (words.Length == 0)
        {
            return "";
        }
        else if (words[0] == "click")
        {
            GameObject target = Engine.objects.LastOrDefault(obj => obj.name == argument && obj.activeInHierarchy && obj.GetComponent<Button>() != null);
            if (target == null)
            {
                return "no button " + argument + " on the screen\n";
            }
            target.GetComponent<Button>().onClick.Invoke();
        }
        else if (words[0] == "key" && argument == "escape")
        {
            Engine.press(KeyCode.Escape);
        }
        else if (words[0] == "wait" && double.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
        {
            for (int i = 0; i < seconds / Engine.STEP; i++)
            {
                Engine.step();
            }
        }
        else if (words[0] != "show")
        {
            return "commands: click NAME, key escape, wait SECONDS, show, exit\n";
        }
        return settle();
    }

    private static string settle()
    {
        for (int i = 0; i < SETTLE_STEPS; i++)
        {
            Engine.step();
        }
        return screen();
    }

    /// <summary>
    /// The scene's name, then a line for each active object that shows something, then the sounds
    /// played and the URLs opened since the last screen.
    /// </summary>
    public static string screen()
    {
        StringBuilder screen = new StringBuilder("== " + SceneManager.GetActiveScene().name + " ==\n");
        foreach (GameObject obj in Engine.objects.Where(obj => obj.activeInHierarchy))
        {
            Button button = obj.GetComponent<Button>();
            Text text = obj.GetComponent<Text>();
            Animator animator = obj.GetComponent<Animator>();
            Transform parent = obj.transform.parent;
            string line;
            if (obj.tag == Ultility.TAG_BOX)
                line = "box " + obj.name;
            else if (button != null)
                line = "[" + obj.name + "] " + button.GetComponentInChildren<Text>().text;
            else if (text != null && (parent == null || parent.GetComponent<Button>() == null))
                line = obj.name + ": " + text.text;
            else if (obj.tag == TICK)
                line = obj.name + " (ticked)";
            else if (animator != null)
                line = obj.name;
            else
                continue;
            line = line.TrimEnd();
            if (animator != null)
            {
                GameObject under = Engine.objects.FirstOrDefault(other => other.GetComponent<Animator>() == null && other.transform.position == obj.transform.position);
                line += string.Concat(animator.values.Select(value => " " + value.Key + "=" + value.Value)) + (under != null ? " on " + under.name : "");
            }
            screen.AppendLine(line);
        }
        if (Engine.sounds.Count > 0)
        {
            screen.AppendLine("sounds: " + string.Join(", ", Engine.sounds.GroupBy(sound => sound).Select(group => group.Key + (group.Count() > 1 ? " x" + group.Count() : ""))));
        }
        foreach (string url in Engine.urls)
        {
            screen.AppendLine("opened " + url);
        }
        if (Engine.quit)
        {
            screen.AppendLine("the game quit");
        }
        Engine.sounds.Clear();
        Engine.urls.Clear();
        return screen.ToString();
    }

    /// <summary>
    /// One persistent object holds the game's managers; the sound and music players each have
    /// their own AudioSource.
    /// </summary>
    private static void startScene()
    {
        GameObject manager = new GameObject("GameManager");
        manager.AddComponent<ValueController>();
        manager.AddComponent<LocalizeManager>();
        GameObject sound = ((AudioSource)make(typeof(AudioSource), "SoundController", manager.transform)).gameObject;
        wire(sound.AddComponent<SoundController>(), sound.transform);
        GameObject music = ((AudioSource)make(typeof(AudioSource), "MusicController", manager.transform)).gameObject;
        wire(music.AddComponent<MusicController>(), music.transform);
        manager.AddComponent<AdmobController>();
        manager.AddComponent<StartManager>();
    }

    private static void menuScene()
    {
        GameObject canvas = new GameObject("canvas");
        wire(canvas.AddComponent<MenuController>(), canvas.transform, ("canvas", canvas.transform),
            ("coinButton", Engine.prefabs["coinButton"].GetComponent<Button>()));
    }

    /// <summary>
    /// The board's 24 slots and eight bet buttons tagged BetButton, named Bet0..Bet7 and labelled
    /// with their fruits.
    /// </summary>
    private static void gameplay()
    {
        GameObject canvas = new GameObject("gameCanvas");
        wire(canvas.AddComponent<GameController>(), canvas.transform, ("gameCanvas", canvas),
            ("lightPrefab", Engine.prefabs["lightPrefab"]), ("slotItems", 24), ("betCoinTexts", 8));
        for (int i = 0; i < FRUITS.Length; i++)
        {
            Button bet = (Button)make(typeof(Button), "Bet" + i, canvas.transform);
            bet.gameObject.tag = "BetButton";
            bet.GetComponentInChildren<Text>().text = FRUITS[i];
        }
    }

    private static GameObject box<T>(string name) where T : MonoBehaviour
    {
        GameObject root = new GameObject(name) { tag = Ultility.TAG_BOX };
        wire(root.AddComponent<T>(), root.transform);
        return root;
    }

    /// <summary>
    /// The privacy box has no script: a line of text and a close button that hides the box.
    /// </summary>
    private static GameObject privacy()
    {
        GameObject root = new GameObject("privacy") { tag = Ultility.TAG_BOX };
        ((Text)make(typeof(Text), "policy", root.transform)).text = "Privacy policy";
        ((Button)make(typeof(Button), "closeButton", root.transform)).onClick.AddListener(() => root.SetActive(false));
        return root;
    }

    /// <summary>
    /// Sets a script's [SerializeField] fields as Unity's serializer would: each points at an
    /// object named after the field, made under parent unless given; a given number makes an array
    /// of that many, element i named with i after the field's name.
    /// </summary>
    private static void wire(MonoBehaviour script, Transform parent, params (string field, object value)[] given)
    {
        foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
        {
            if (!field.IsDefined(typeof(SerializeField)))
                continue;
            object value = given.FirstOrDefault(pair => pair.field == field.Name).value ?? make(field.FieldType, field.Name, parent);
            if (value is int length)
            {
                Array array = Array.CreateInstance(field.FieldType.GetElementType(), length);
                for (int i = 0; i < length; i++)
                    array.SetValue(make(field.FieldType.GetElementType(), field.Name + i, parent), i);
                value = array;
            }
            field.SetValue(script, value);
        }
    }

    /// <summary>
    /// A blank clip, or an object of its own place holding a component of the type (a button with
    /// a child Text as its label); a plain object named as a tick is tagged so.
    /// </summary>
    private static object make(Type type, string name, Transform parent)
    {
        if (type == typeof(AudioClip))
            return new AudioClip { name = name };
        GameObject obj = new GameObject(name);
        obj.transform.SetParent(parent);
        obj.transform.position = new Vector3(++placed, 0, 0);
        if (type == typeof(GameObject))
        {
            obj.tag = name.EndsWith("Tick") ? TICK : obj.tag;
            return obj;
        }
        if (type == typeof(Transform))
            return obj.transform;
        if (type == typeof(Button))
            make(typeof(Text), "label", obj.transform);
        return obj.AddComponent(type);
    }
}
