// Stand-in for the Unity engine: input, frame time, random numbers, logging, inspector attributes
// and scene loading. The host sets the input and the frame time.
using System;

namespace UnityEngine
{
    public enum KeyCode { Space, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

    public static class Input
    {
        /// <summary>True only in the frame the key is released.</summary>
        public static bool GetKeyUp(KeyCode key) => Host.keys.Contains(key);
        public static bool anyKeyDown => Host.keys.Count > 0;
        public static float GetAxis(string axisName) => Host.axes.TryGetValue(axisName, out var value) ? value : 0;
        public static bool GetButtonDown(string buttonName) => Host.buttons.Contains(buttonName);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed) => random = new System.Random(seed);
        /// <summary>The top is excluded.</summary>
        public static int Range(int minInclusive, int maxExclusive) => minInclusive < maxExclusive ? random.Next(minInclusive, maxExclusive) : minInclusive;
        /// <summary>The top is included.</summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * random.Next((1 << 24) + 1) / (1 << 24);
    }

    public static class Mathf
    {
        public static float Sqrt(float f) => MathF.Sqrt(f);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine(message);
    }

    public class SerializeField : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene loads at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Host.pending = sceneName;
        public static Scene GetActiveScene() => new Scene(Host.active);
    }

    public record struct Scene(string name);
}
