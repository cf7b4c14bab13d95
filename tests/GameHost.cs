using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the start program joins it: the stand-in's frames, Player's scene builder and
/// commands, on a fresh save folder with every static of the game cleared.
/// </summary>
public static class GameHost
{
    public static string DataPath;

    public static void Boot(Action<string> beforeStart = null)
    {
        EngineLoop.Reset();
        foreach (Type type in typeof(GameDataManager).Assembly.GetTypes())
        {
            if (type.IsGenericTypeDefinition)
                continue;
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!f.IsLiteral && !f.IsInitOnly)
                    f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            }
            if (type.TypeInitializer != null)
            {
                // Runs the static initialisers again (TypeInitializer.Invoke does not).
                DynamicMethod rerun = new DynamicMethod("rerun", null, Type.EmptyTypes, type.Module, true);
                ILGenerator il = rerun.GetILGenerator();
                il.Emit(OpCodes.Call, type.TypeInitializer);
                il.Emit(OpCodes.Ret);
                ((Action)rerun.CreateDelegate(typeof(Action)))();
            }
        }
        Host.RealTime = false;
        Host.Out = new StringWriter();
        DataPath = Path.Combine(Path.GetTempPath(), "zombie-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataPath);
        if (beforeStart != null)
            beforeStart(DataPath);
        Host.Start(DataPath);
        for (int i = 0; i < 1000 && Scene() != "MainScene"; i++)
            Host.Frame();
        Assert.Equal("MainScene", Scene());
        Host.Wait(0.5f);
    }

    /// <summary>Starts from a save that a first start wrote and <paramref name="edit"/> changed.</summary>
    public static void BootWith(Action<GameDataManager> edit)
    {
        Boot();
        edit(GameDataManager.Instance);
        GameDataManager.Instance.SaveData();
        byte[] save = File.ReadAllBytes(Path.Combine(DataPath, "GameSaveData.txt"));
        Boot(dir => File.WriteAllBytes(Path.Combine(dir, "GameSaveData.txt"), save));
    }

    /// <summary>Starts the program again on a copy of the current save folder.</summary>
    public static void Reboot()
    {
        string old = DataPath;
        Boot(dir =>
        {
            foreach (string f in Directory.GetFiles(old))
                File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
        });
    }

    public static string Scene()
    {
        return SceneManager.GetActiveScene().name;
    }

    /// <summary>Runs typed commands as a user would and returns what they printed.</summary>
    public static string Exec(params string[] lines)
    {
        StringWriter output = new StringWriter();
        Host.Out = output;
        foreach (string line in lines)
            Host.Execute(line);
        return output.ToString();
    }

    public static GameObject Find(string path)
    {
        return GameObject.Find(path);
    }
}
