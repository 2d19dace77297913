using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the example's scenes through the stand-in's host part and reads what they show.</summary>
static class Play
{
    public static readonly Color[] FurrColors = { new Color32(255, 255, 255, 255), new Color32(255, 100, 100, 255), new Color32(100, 255, 100, 255),
        new Color32(100, 100, 255, 255), new Color32(255, 255, 100, 255), new Color32(255, 100, 255, 255), new Color32(100, 255, 255, 255) };

    public static void Load(string scene, int seed = 1)
    {
        Scenes.Register();
        UnityEngine.Random.InitState(seed);
        Host.Load(scene);
    }

    public static void Run(string line) => Assert.DoesNotContain("unknown", Scenes.Run(line));

    /// <summary>The face atlas x of an expression's column in a character's row.</summary>
    public static float Column(int expression, float rowX) => rowX + expression * 0.125f;

    public static Vector2 Face(string part) => GameObject.Find(part).GetComponent<Renderer>().material.mainTextureOffset;

    /// <summary>Runs the line frame by frame until the part's face offset changes: the frames it took, or 0.</summary>
    public static int FramesUntilChange(string part, int limit, string line = "")
    {
        var before = Face(part);
        for (int frame = 1; frame <= limit; frame++)
        {
            Run(line);
            if (Face(part) != before) return frame;
        }
        return 0;
    }

    public static T Field<T>(object target, string name) =>
        (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

    /// <summary>Gives every bubble of the MiniGame the type, through the prefab's debug options.</summary>
    public static void Bubbles(Powerup.PowerupType type)
    {
        var prefab = Scenes.Find<PowerupSpawner>().powerupPrefab.GetComponent<Powerup>();
        Host.Set(prefab, "debugMode", true);
        Host.Set(prefab, "debugPowerupType", type);
    }

    /// <summary>The highest the object gets in the frames after the line.</summary>
    public static float Peak(Transform body, string line, int frames = 100)
    {
        float peak = 0;
        Run(line);
        for (int frame = 0; frame < frames; frame++)
        {
            peak = System.Math.Max(peak, body.position.y);
            Run("");
        }
        return peak;
    }

    public static void Near(Vector3 expected, Vector3 actual, int precision = 2)
    {
        Assert.Equal(expected.x, actual.x, precision);
        Assert.Equal(expected.y, actual.y, precision);
        Assert.Equal(expected.z, actual.z, precision);
    }
}
