using System;
using System.IO;
using System.Linq;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Plays the game as the example does: the project's settings, its scenes, frames and input.</summary>
static class Play
{
    public static void Fresh(params string[] options)
    {
        Scenes.allLevels = options.Contains("--all-levels");
        Scenes.snapAll = options.Contains("--snap-all");
        MenuManager.snappAll = MenuManager.allLevelsStatic = Buttons.repeating = Engine.quit = false;
        Time.timeScale = 1;
        Project.Setup(Directory.CreateTempSubdirectory().FullName);
    }

    /// <summary>Loads a scene by build index and runs its first frame.</summary>
    public static void Load(int index)
    {
        Engine.LoadScene(index);
        Engine.Frame();
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    public static GameObject Find(string name) => GameObject.Find(name);
    public static GameObject[] All(string name) => Engine.SceneObjects().Where(g => g.name == name).ToArray();
    public static T Get<T>(string name) => Find(name).GetComponent<T>();
    public static void Send(string name, string method, object arg = null) => Find(name).SendMessage(method, arg);
    public static string Text(string name) => Get<Text>(name).text;
    public static string SaveFile => Application.persistentDataPath + "/Container/saves.xml";

    public static string Saved(string path)
    {
        XmlDocument doc = new XmlDocument();
        doc.Load(SaveFile);
        return doc.SelectSingleNode(path).InnerText;
    }

    /// <summary>A level's value in saves.xml, decoded: base64, then the chiffre.</summary>
    public static string Saved(int level, string field) =>
        EncryptionHelper.decryptChiffre(EncryptionHelper.decrypt64(Saved("//level[@id=" + level + "]/" + field)), checkXML.pw);

    public static string TriPoints => EncryptionHelper.decryptChiffre(EncryptionHelper.decrypt64(Saved("//tripoints")), checkXML.triPW);

    /// <summary>Presses at the first point, moves through the others a frame each, releases.</summary>
    public static void Stroke(params float[] xy)
    {
        Engine.Mouse(new Vector3(xy[0], xy[1], 0));
        Engine.MouseButton(true);
        Engine.Frame();
        for (int i = 2; i < xy.Length; i += 2)
        {
            Engine.Mouse(new Vector3(xy[i], xy[i + 1], 0));
            Engine.Frame();
        }
        Engine.MouseButton(false);
        Engine.Frame();
    }

    /// <summary>Plays level (build index) to the goal: play, then the ball touches the goal.</summary>
    public static void Win(int index, int strokes = 0)
    {
        Load(index);
        for (int k = 0; k < strokes; k++) Stroke(0, 2 * k, 2, 2 * k, 4, 2 * k);
        Send("_liner", "playLevel");
        Engine.Collide(Find("Player"), Find("_goal"), 1);
        Frames(1);
    }

    public static string Output(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try { action(); } finally { Console.SetOut(console); }
        return output.ToString();
    }
}
