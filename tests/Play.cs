using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs the game as the example does: its scene builders, its commands, a fresh save folder.
/// What the game writes to standard output is kept for the test to read.
/// </summary>
static class Play {
    static StringWriter output = new StringWriter();

    // A save file as the game writes it: stars of levels 1, 2, ... then none.
    public static string Save(int maxDay, int bestScore = 0, params int[] stars) {
        int[] levelStars = new int[17];
        stars.CopyTo(levelStars, 1);
        return "{\"MaxDay\":" + maxDay + ",\"BestScore\":" + bestScore + ",\"LevelStars\":[" + string.Join(",", levelStars) + "]}";
    }

    public static int Saved(string field, int index = -1) {
        JsonElement value = JsonDocument.Parse(File.ReadAllText(SavePath)).RootElement.GetProperty(field);
        return index < 0 ? value.GetInt32() : value[index].GetInt32();
    }

    // Loads a scene, with the save file written first when one is given.
    public static void Load(int scene, string save = null) {
        Console.SetError(TextWriter.Null);
        output = new StringWriter();
        Console.SetOut(output);
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        if (save != null) {
            File.WriteAllText(SavePath, save);
        }
        Scenes.Register();
        SceneManager.LoadScene(scene);
        Engine.Frame(Player.Step);
    }

    public static Manager Main(string save = null) {
        Load(1, save);
        Player.Run("wait 0.05");
        return UnityEngine.Object.FindObjectsOfType<Manager>().Single();
    }

    public static Transform Ghost => UnityEngine.Object.FindObjectsOfType<Manager>().Single().Ghost.transform;

    // Runs commands, then one more frame so that the sounds they made are heard.
    public static string Heard(string commands) {
        Run(commands.Split("; "));
        Run("wait 0.05");
        return Output();
    }

    public static string SavePath => Path.Combine(Application.persistentDataPath, "save.dat");

    public static void Run(params string[] commands) {
        foreach (string command in commands) {
            Player.Run(command);
        }
    }

    // What was written since the last call.
    public static string Output() {
        string text = output.ToString();
        output.GetStringBuilder().Clear();
        return text;
    }

    public static GameObject Find(string name) {
        return GameObject.Find(name);
    }

    public static string SpriteOf(string name) {
        return Find(name).GetComponent<SpriteRenderer>().sprite.name;
    }
}
