// The start: plays the engine's part. It holds the project's settings, builds the scenes, runs
// frames and feeds the player's input, one command a line on standard input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Project
{
    /// <summary>The project's settings: build list, layers, version and the two data folders.</summary>
    public static void Setup(string saveFolder)
    {
        Engine.scenes = new[] { "menu", "levelSelection01" }
            .Concat(Enumerable.Range(0, 50).Select(i => "level" + i)).Append("wonScreen").ToArray();
        Engine.layers = new string[32];
        Engine.layers[0] = "Default";
        Engine.layers[8] = "groundLayer";
        Engine.layers[9] = "wallLayer";
        Engine.build = Scenes.Build;
        Application.version = "1.0";
        Application.dataPath = Path.Combine(AppContext.BaseDirectory, "Assets");
        Application.persistentDataPath = saveFolder ?? Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "drawing-puzzle");
        Directory.CreateDirectory(Application.persistentDataPath);
    }
}

public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.allLevels = args.Contains("--all-levels");
        Scenes.snapAll = args.Contains("--snap-all");
        Project.Setup(args.FirstOrDefault(a => !a.StartsWith("--")));
        Engine.LoadScene(0);
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            try { Command(words); }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine("? " + line + " (" + e.Message + ")");
            }
        }
        if (Engine.quit) Console.WriteLine("(the game quit)");
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    static GameObject Named(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);

    static void Command(string[] w)
    {
        switch (w[0])
        {
            case "frames":
                for (int i = 0; i < int.Parse(w[1]) && !Engine.quit; i++) Engine.Frame();
                break;
            case "mouse": Engine.Mouse(new Vector3(Number(w[1]), Number(w[2]), 0)); break;
            case "press": Engine.MouseButton(true); break;
            case "release": Engine.MouseButton(false); break;
            case "key": Engine.Key(Enum.Parse<KeyCode>(w[1])); break;
            case "send":
                if (w.Length > 3) Named(w[1]).SendMessage(w[2], w[3]);
                else Named(w[1]).SendMessage(w[2]);
                break;
            case "collide": Engine.Collide(Named(w[1]), Named(w[2]), w.Length > 3 ? Number(w[3]) : 1); break;
            case "trigger": Engine.Trigger(Named(w[1]), Named(w[2])); break;
            case "untrigger": Engine.Untrigger(Named(w[1]), Named(w[2])); break;
            case "show":
                Console.WriteLine("scene " + Engine.scenes[Application.loadedLevel]);
                foreach (GameObject g in Engine.SceneObjects().Where(g => g.name == string.Join(" ", w.Skip(1))))
                    Show(g, "");
                break;
            default: throw new ArgumentException("unknown command");
        }
    }

    /// <summary>Prints the object and its children as the player would see them.</summary>
    static void Show(GameObject g, string indent)
    {
        float turn = g.transform.rotation.zAngle;
        Vector3 at = g.transform.position;
        Console.WriteLine(indent + g.name + (g.activeSelf ? "" : " (inactive)") + (at.magnitude > 0 ? " at " + at : "")
            + (Math.Abs(turn) > 0.01f ? " turned " + turn.ToString("0.#", CultureInfo.InvariantCulture) + "°" : "")
            + string.Concat(g.GetComponents<Component>().Select(Describe)));
        foreach (Transform child in g.transform) Show(child.gameObject, indent + "  ");
    }

    static string Describe(Component c) => c switch
    {
        Text t => " | text \"" + t.text.Replace("\n", "\\n") + "\" " + t.color,
        Image i => " | image " + i.color + " fill " + i.fillAmount.ToString("0.###", CultureInfo.InvariantCulture)
            + (i.enabled ? "" : " not drawn") + (i.sprite ? " sprite " + i.sprite.name : ""),
        Button b => b.interactable ? " | button" + (Button.selected == b ? " selected" : "") : " | button not interactable",
        Slider s => " | slider " + s.value.ToString(CultureInfo.InvariantCulture),
        SkinnedMeshRenderer r => r.sharedMesh ? " | mesh " + r.sharedMesh.vertices.Length + " vertices, " + r.sharedMesh.triangles.Length / 3 + " triangles" : "",
        SpriteRenderer r => " | sprite " + r.color + (r.enabled ? "" : " not drawn") + " tiling " + r.material.mainTextureScale,
        PolygonCollider2D p => " | polygon collider " + p.points.Length + " points" + (p.sharedMaterial ? " " + p.sharedMaterial.name : "") + (p.enabled ? "" : " off"),
        CircleCollider2D cc => " | circle collider" + (cc.enabled ? "" : " off"),
        Rigidbody2D rb => " | body velocity " + rb.velocity + " mass " + rb.mass.ToString("0.###", CultureInfo.InvariantCulture)
            + " gravity " + rb.gravityScale + (rb.isKinematic ? " kinematic" : "") + " layer " + rb.gameObject.layer,
        ParticleSystem ps => " | particles " + ps.particleCount + " emitted, " + ps.startColor,
        Animator a => " | animator down " + a.GetBool("down"),
        Animation an => an.isPlaying ? " | animation playing" : " | animation",
        AudioListener l => " | audio listener " + (l.enabled ? "on" : "off"),
        HingeJoint2D h => " | hinge" + (h.useMotor ? " motor on" : ""),
        Joint2D => " | joint",
        Camera cam => " | camera " + cam.rect,
        MonoBehaviour m => " | " + m.GetType().Name + (m.enabled ? "" : " (disabled)"),
        _ => ""
    };
}
