// The start: does Unity's part for the game. It builds the two scenes in code (placeholders, no
// art), runs frames, and feeds the mouse and keys from the commands typed on stdin.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using MagmaFlow.Framework;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// The same number sets each slot's layer and builds the slot mask handed to InputManager (1
    /// &lt;&lt; 8 = 256), so the two must change together.
    /// </summary>
    const int SlotLayer = 8;
    /// <summary>
    /// One material shared by every object Visible marks, so a change made through sharedMaterial
    /// shows on all of them; Renderer.material gives an object its own copy first.
    /// </summary>
    static readonly Material Plain = new Material("Plain");

    /// <summary>
    /// Builds scene 0, then runs one command per stdin line until input ends or something sets
    /// Engine.quit.
    /// </summary>
    public static void Main()
    {
        Start();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            Do(line);
    }

    public static void Start()
    {
        // Index 0 is Game and index 1 is Harness; anything that asks the engine for a scene picks
        // from this array.
        Engine.scenes = new Action[] { Game, Harness };
        Engine.quit = false;
        Time.time = 0;
        // Load runs the builder with Awake held back, then wakes every active object, so Awake
        // sees the fields that Add set.
        Engine.Load(0);
    }

    /// <summary>
    /// A blank line splits into no words and does nothing, and an unknown word prints the command
    /// list. A missing or non-numeric argument throws out of here and ends Main.
    /// </summary>
    public static void Do(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The invariant culture makes 0.5 mean a half whatever the machine's locale.
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        switch (words.FirstOrDefault())
        {
            case "wait":
                // Seconds become frames at 60 per second, rounded: wait 0.5 runs 30 frames, wait
                // 0.01 runs 1 and wait 0.005 runs none. A quit during the wait stops it early.
                for (int frames = (int)MathF.Round(Number(1) * 60); frames > 0 && !Engine.quit; frames--)
                    Engine.Frame();
                break;
            case "mouse":
                // Only moves the pointer and runs no frame, so the position takes effect on the
                // next command that runs one.
                Input.mousePosition = new Vector3(Number(1), Number(2), 0);
                break;
            case "down":
                // On the press frame the engine raycasts from the pointer and sends OnMouseDown to
                // what it hits, then clears mouseDown. While mouseHeld stays set, each later frame
                // sends OnMouseDrag to that same object.
                Engine.mouseDown = Engine.mouseHeld = true;
                Engine.Frame();
                break;
            case "up":
                Engine.mouseHeld = false;
                // mouseUp lasts this single frame, the only one in which Input.GetMouseButtonUp
                // reports true.
                Engine.mouseUp = true;
                Engine.Frame();
                break;
            case "key":
                // The word must match a KeyCode member exactly, or Enum.Parse throws. The key
                // counts as pressed for this one frame only.
                Engine.key = Enum.Parse<KeyCode>(words[1]);
                Engine.Frame();
                break;
            case "click":
                // Only buttons on active objects count, so the inactive Replay button can't be
                // clicked until something activates it. When two buttons share a name, the one
                // made first wins.
                var button = Engine.All<Button>().FirstOrDefault(b => b.name == words[1]);
                if (button == null)
                    Console.WriteLine("no active button " + words[1]);
                // The listeners are called directly, without the pointer, and a frame still runs
                // when no button was found.
                button?.onClick.Invoke();
                Engine.Frame();
                break;
            case "look":
                Look();
                break;
            case null:
                break;
            default:
                Console.WriteLine("commands: wait S, mouse X Y, down, up, key K, click NAME, look");
                break;
        }
    }

    /// <summary>
    /// Prints the camera pose, then for each active object its fill, text and button. For an object
    /// with a renderer, it also prints the material and pixel position if the object lies in front
    /// of the camera and within the 1920 by 1080 screen.
    /// </summary>
    static void Look()
    {
        var camera = Camera.main;
        Console.WriteLine($"camera at {camera.transform.position} turned {camera.transform.rotation.eulerAngles}");
        foreach (var g in Engine.objects.Where(g => g.activeInHierarchy))
        {
            if (g.GetComponent<Image>() is Image image)
                Console.WriteLine($"image {g.name}: fill {image.fillAmount:0.00}");
            if (g.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI text)
                Console.WriteLine($"text {g.name}: \"{text.text.Replace("\n", "\\n")}\"");
            if (g.GetComponent<Button>() != null)
                Console.WriteLine($"button {g.name}");
            var screen = camera.WorldToScreenPoint(g.transform.position);
            if (g.GetComponent<Renderer>() is Renderer r && screen.z > 0 && screen.x >= 0 && screen.x <= Screen.width && screen.y >= 0 && screen.y <= Screen.height)
                Console.WriteLine($"{PathOf(g.transform)}: {r.sharedMaterial.name} {r.sharedMaterial.color} at {screen.x:0} {screen.y:0}");
        }
    }

    /// <summary>
    /// Joins names from the root down; slot 0 under a cloned sequence gives "DNA
    /// Sequence(Clone)/Slot 0".
    /// </summary>
    static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

    /// <summary>
    /// Turn is about the y axis in degrees. A null parent leaves the object at the root, where
    /// local and world position are the same.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, Vector3 position = default, float turnY = 0)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent);
        g.transform.localPosition = position;
        g.transform.localRotation = Quaternion.Euler(new Vector3(0, turnY, 0));
        return g;
    }

    /// <summary>
    /// Adds a T and sets its serialized fields by name, as Unity's loader does.
    /// </summary>
    static T Add<T>(GameObject g, params (string field, object value)[] fields) where T : Component, new()
    {
        // Neither AddComponent nor the scene builder sends Awake, so these fields are in place
        // before Awake runs.
        var c = g.AddComponent<T>();
        // A name that matches no instance field makes GetField return null, and SetValue then
        // throws. A value of the wrong type also throws.
        foreach (var (field, value) in fields)
            typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(c, value);
        return c;
    }

    /// <summary>
    /// Only a positive radius adds a sphere collider; without one the pointer raycast can't hit the
    /// object.
    /// </summary>
    static GameObject Visible(GameObject g, float radius = 0)
    {
        g.AddComponent<MeshRenderer>().material = Plain;
        if (radius > 0)
            g.AddComponent<Collider>().radius = radius;
        return g;
    }

    /// <summary>
    /// Scene 0, the game.
    /// </summary>
    static void Game()
    {
        var cameraObject = Make("Main Camera");
        cameraObject.AddComponent<Camera>();
        var cameraManager = cameraObject.AddComponent<CameraManager>();
        cameraManager.StartCamLocation = Make("Start Pose", null, new Vector3(-60, 0, 10), 90).transform;
        cameraManager.MenuCamLocation = Make("Menu Pose", null, new Vector3(-25, 0, 10), 60).transform;
        // From here the strand runs across the screen, the slots crossing z = 10 in the middle.
        cameraManager.GameCamLocation = Make("Game Pose", null, new Vector3(-10, 0, 10), 90).transform;

        var canvas = Make("Canvas");
        Make("HP", Make("HP Frame", canvas.transform).transform).AddComponent<Image>();
        Make("Score", canvas.transform).AddComponent<TextMeshProUGUI>();
        var replay = Make("Replay", canvas.transform);
        replay.AddComponent<Button>();
        // Replay starts inactive, so neither click nor Look reaches it until something activates
        // it.
        replay.SetActive(false);
        Make("Play", canvas.transform).AddComponent<Button>().onClick.AddListener(cameraManager.MoveToGame);
        Make("Menu", canvas.transform).AddComponent<Button>().onClick.AddListener(() => cameraManager.MoveToMenu());
        Make("Quit", canvas.transform).AddComponent<Button>().onClick.AddListener(cameraManager.QuitGame);
        canvas.AddComponent<CanvasContrller>();

        var sequence = Make("DNA Sequence");
        sequence.AddComponent<DNASequence>();
        for (int i = 0; i < 4; i++)
        {
            // Two rungs of two complementary slots each, one above the other.
            var slot = Make("Slot " + i, sequence.transform, new Vector3(i < 2 ? -2.4f : 2.4f, i % 2 == 0 ? 0.8f : -0.8f, 0));
            slot.layer = SlotLayer;
            Visible(slot, 0.6f);
            // Each slot gets two fresh materials of its own rather than the shared Plain one.
            Add<FixedDNA>(slot, ("transparent", new Material("Transparent")), ("opaque", new Material("Opaque")));
            Make("Pivot", slot.transform, new Vector3(0, 0, -0.6f));
            Make("Particle Done Part", slot.transform).AddComponent<ParticleSystem>();
        }
        // The sequence stays inactive as a template: Wake and Frame skip it, and copies start
        // inactive too, since Instantiate copies activeSelf.
        sequence.SetActive(false);

        var piece = Make("DNA Piece");
        piece.AddComponent<DNAPiece>();
        piece.AddComponent<DragRotator>();
        piece.AddComponent<Rigidbody>();
        // The piece's own collider is what the press raycast hits to reach
        // DragRotator.OnMouseDown; the Element child has only a renderer.
        piece.AddComponent<Collider>().radius = 0.5f;
        Visible(Make("Element", piece.transform));
        piece.SetActive(false);

        // The strand holds both inactive templates by reference, and its fields are set before any
        // Awake.
        Add<DNAController>(Make("Strand", null, new Vector3(0, 0, 50), 90), ("DNASeqPrefab", sequence), ("DNAPiecePrefab", piece),
            ("scrollAxis", Vector3.forward), ("rotationSpeed", 0f));

        var manager = Make("Game Manager");
        Add<InputManager>(manager, ("whatIsSlot", (LayerMask)(1 << SlotLayer)));
        manager.AddComponent<ScoreManager>();
        manager.AddComponent<AudioSource>();
        Add<SoundManager>(manager, ("clips", new[] { new AudioClip("Correct_snap") }),
            ("spawnClips", new[] { new AudioClip("Spawn_1"), new AudioClip("Spawn_2") }));
        manager.AddComponent<MagmaFramework>();
        manager.AddComponent<SceneTest>();
    }

    /// <summary>
    /// Scene 1, the framework harness.
    /// </summary>
    static void Harness()
    {
        // The harness camera sits at z = -10 with no turn, looking along +z at the objects near
        // the origin.
        Make("Main Camera", null, new Vector3(0, 0, -10)).AddComponent<Camera>();
        var pooled = new List<GameObject>();
        // Cube and Sphere are the names GetPooledInstance looks up. Each prefab stays inactive, so
        // only its copies run.
        foreach (var (name, x) in new[] { ("Cube", -3f), ("Sphere", 3f) })
        {
            var prefab = Visible(Make(name, null, new Vector3(x, -2, 0)));
            prefab.AddComponent<PooledInstanceBehaviour>();
            prefab.SetActive(false);
            pooled.Add(prefab);
        }
        Add<MagmaFramework>(Make("Framework"), ("pooledPrefabs", pooled));
        var harness = Visible(Make("Harness", null, new Vector3(2, 2, 0)));
        harness.AddComponent<TestingPublishing>();
        harness.AddComponent<SceneTest>();
        // The pooled prefabs and the harness get no collider, so this cube at the origin is the
        // only thing the pointer can hit in this scene.
        Visible(Make("Draggable Cube"), 0.5f).AddComponent<Draggable>();
    }
}
