// The example plays the host's part: it builds the four scenes in code, runs each typed line as
// one step of frames, and prints what a player would see.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main(string[] args)
    {
        // Invariant culture makes numbers parse and print with a dot and no grouping on any
        // machine, so input like 0.5 and output like x2 or (0.125,0.000) stay the same everywhere.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        // The first argument names the starting scene, Title by default; a name that Register did
        // not add makes the dictionary lookup in Host.Load throw KeyNotFoundException.
        Host.Load(args.Length > 0 ? args[0] : "Title");
        // ReadLine gives null at the end of input, which ends the loop; every line, even an empty
        // one, prints exactly one result.
        for (string line; (line = Console.ReadLine()) != null;)
            Console.WriteLine(Scenes.Run(line));
    }
}

public static class Scenes
{
    /// <summary>
    /// Run turns seconds into frames with this fixed length, so 1 gives 60 frames and 0.2 gives 12.
    /// </summary>
    public const float Frame = 1 / 60f;

    public static void Register()
    {
        Host.Register("Title", Title);
        Host.Register("MiniGame", MiniGame);
        Host.Register("Pose", Pose);
        Host.Register("Walk", Walk);
    }

    static void Title()
    {
        var title = Make("Title");
        // The title starts at size 30, overriding the default of 36 on TMP_Text; the title test
        // counts its pulse from there.
        title.AddComponent<TMP_Text>().fontSize = 30;
        title.AddComponent<FontAnimScr>();
    }

    static void MiniGame()
    {
        // BallController reads its CharacterController and PlayerPowerupController from this same
        // object in Awake, so all three must stay on the player.
        var player = Make("Player");
        player.AddComponent<CharacterController>();
        player.AddComponent<PlayerPowerupController>();
        player.AddComponent<BallController>();
        player.AddComponent<SphereDeformer>();
        // The face is a child of the player, and Face puts the Animator and AudioSource on it;
        // Status and the talk input find them as the first of their kind in the scene.
        var face = Make("Face", default, player);
        var facial = Face(face).AddComponent<FullFacial>();
        (facial.TFaceRen, facial.BFaceRen, facial.FurrRen) = Parts(face);

        // Host.Prefab takes the bubble out of the scene list, so Load never wakes it and Status
        // never lists it; only its clones, which Instantiate wakes, take part.
        var bubble = Host.Prefab("Bubble");
        bubble.AddComponent<MeshRenderer>();
        // The material names match the PowerupType names, which the tests compare with each
        // bubble's material name.
        Host.Set(bubble.AddComponent<Powerup>(), "_materials",
            new[] { "Speed", "Health", "Bounce" }.Select(type => new Material { name = type }).ToArray());
        bubble.AddComponent<RandomRotation>();
        var spawner = Make("Spawner").AddComponent<PowerupSpawner>();
        spawner.powerupPrefab = bubble;
        Make("Point1", new Vector3(4, 0, 0), spawner.gameObject);
        Make("Point2", new Vector3(-4, 0, 4), spawner.gameObject);
        Make("Point3", new Vector3(0, 0, 8), spawner.gameObject);

        var ground = Make("Ground", new Vector3(0, -0.5f, 0));
        // A 9 by 9 grid from -4 to 4 on x and z: i = 40 gives (0, 0, 0), the centre under the
        // ball, and i = 0 gives (-4, 0, -4), a corner.
        ground.AddComponent<MeshFilter>().mesh.vertices =
            Enumerable.Range(0, 81).Select(i => new Vector3(i % 9 - 4, 0, i / 9 - 4)).ToArray();
        // MeshDeformer takes this mesh in Awake, which Load runs only after the whole scene is
        // built, so it already holds the grid.
        ground.AddComponent<MeshDeformer>();
    }

    static void Pose()
    {
        Make("Camera", new Vector3(0, 1, 5)).AddComponent<Camera>();
        var boy = Make("BubbleBoy");
        var pose = Face(boy).AddComponent<BubbleBoyPose>();
        (pose.TFaceRen, pose.BFaceRen, pose.FurrRen) = Parts(boy);
        // This is set before Awake runs, because Load wakes the scene only after this builder
        // returns.
        pose.peep = PEEPS.PEEP2;
    }

    static void Walk()
    {
        var camera = Make("Camera", new Vector3(0, 3, -5));
        camera.AddComponent<Camera>();
        // Points the camera from (0, 3, -5) at the origin, since the origin minus its position is
        // (0, -3, 5).
        camera.transform.forward = new Vector3(0, -3, 5);
        var walker = Make("Walker");
        walker.AddComponent<CharacterController>();
        walker.AddComponent<ThidPersonController>();
    }

    /// <summary>
    /// The position is a world value and the parent only links transforms, so a child keeps its own
    /// position rather than following its parent.
    /// </summary>
    static GameObject Make(string name, Vector3 position = default, GameObject parent = null)
    {
        var made = new GameObject(name);
        made.transform.position = position;
        made.transform.parent = parent?.transform;
        return made;
    }

    static GameObject Face(GameObject owner)
    {
        owner.AddComponent<Animator>();
        owner.AddComponent<AudioSource>();
        return owner;
    }

    /// <summary>
    /// The order top, bottom, fur matches the TFaceRen, BFaceRen, FurrRen tuples that callers
    /// assign; Offset and Tint later find these parts by these names.
    /// </summary>
    static (Renderer, Renderer, Renderer) Parts(GameObject owner) =>
        (Make("TopFace", default, owner).AddComponent<MeshRenderer>(),
         Make("BottomFace", default, owner).AddComponent<MeshRenderer>(),
         Make("Fur", default, owner).AddComponent<MeshRenderer>());

    /// <summary>Runs one line: its keys and Jump for the first frame, its axes and contacts for
    /// all its frames, for its seconds (one frame when none is given).</summary>
    public static string Run(string line)
    {
        var keys = new List<KeyCode>();
        var buttons = new List<string>();
        float horizontal = 0, vertical = 0, seconds = Frame;
        bool touch = false, dent = false;
        // Tokens are split on spaces; an empty line runs one frame with no keys or buttons and
        // both axes at 0.
        foreach (var token in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            var pair = token.Split('=');
            // Numbers are tried first because Enum.TryParse also accepts numeric strings and would
            // read 1 as a KeyCode; the last number wins. KeyCode parsing is case-sensitive, so
            // Space works but space does not. Any unknown token ends the line before input is set
            // or a frame runs.
            if (float.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out var number)) seconds = number;
            else if (pair[0] == "Horizontal") horizontal = float.Parse(pair[1], CultureInfo.InvariantCulture);
            else if (pair[0] == "Vertical") vertical = float.Parse(pair[1], CultureInfo.InvariantCulture);
            else if (token == "Jump") buttons.Add(token);
            else if (token == "touch") touch = true;
            else if (token == "dent") dent = true;
            else if (token == "talk" && Find<AudioSource>() is AudioSource audio)
            {
                // This toggles the first AudioSource at once, before any frame runs; in a scene
                // with none, talk falls through to the KeyCode test and comes back as unknown
                // input.
                if (audio.isPlaying) audio.Stop();
                else audio.Play();
            }
            else if (Enum.TryParse(token, out KeyCode key)) keys.Add(key);
            else return "unknown input: " + token;
        }
        // Host.Step clears keys and buttons after each frame, so they reach only the first frame,
        // while the axes hold for all frames; every line sets both axes, so an axis that is left
        // out returns to 0.
        Host.SetInput(keys, buttons, horizontal, vertical);
        var changes = new int[2];
        // At least one frame always runs: 0.2 s gives 12 frames, 0.8333 s gives round(49.998) =
        // 50, and 0 or a negative number gives 1.
        for (int frame = Math.Max(1, (int)MathF.Round(seconds / Frame)); frame > 0; frame--)
        {
            bool first = touch;
            // Offsets are compared as text to three decimals, so a move under 0.0005 does not
            // count; a scene without the part prints (,) both times and counts nothing.
            var before = new[] { Offset("TopFace"), Offset("BottomFace") };
            Host.Step(Frame, () => Contacts(first, dent));
            // Clearing touch after the first frame sends the trigger once per line, while dent is
            // sent on every frame.
            touch = false;
            if (Offset("TopFace") != before[0]) changes[0]++;
            if (Offset("BottomFace") != before[1]) changes[1]++;
        }
        return Status(changes);
    }

    /// <summary>What physics would report: the player entering the nearest bubble's trigger, and
    /// the ball staying against the ground.</summary>
    static void Contacts(bool touch, bool dent)
    {
        var player = Find<PlayerPowerupController>();
        // Only the MiniGame has a PlayerPowerupController, so other scenes get no contacts.
        if (player == null) return;
        var ball = player.transform.position;
        // The nearest bubble is picked by squared distance: with the ball at the origin, Point1 at
        // 16 beats Point2 at 32 and Point3 at 64. FirstOrDefault gives null once no bubble is
        // left.
        var bubble = All<Powerup>().OrderBy(b => (b.transform.position - ball).sqrMagnitude).FirstOrDefault();
        if (touch && bubble != null) bubble.gameObject.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        // One contact at the ball's position against the Ground object, sent on every frame while
        // dent is given.
        if (dent) player.gameObject.SendMessage("OnCollisionStay", new Collision(GameObject.Find("Ground"), new[] { new ContactPoint(ball) }));
    }

    /// <summary>What a player sees at the end of the step; the face halves say how often they
    /// changed during it (a blink, a mouth flap).</summary>
    static string Status(int[] changes)
    {
        var shown = new List<string> { "scene=" + SceneManager.GetActiveScene().name };
        if (Find<TMP_Text>() is TMP_Text text) shown.Add($"font={text.fontSize}");
        if (Find<Animator>() is Animator anim)
            shown.Add($"top={Offset("TopFace")} topChanges={changes[0]} bottom={Offset("BottomFace")}"
                + $" bottomChanges={changes[1]} tint={Tint()} anim={anim.state}"
                + $" runStyle={anim.GetInteger("runStyle")} isMoving={anim.GetBool("isMoving")}"
                + $" audio={anim.GetComponent<AudioSource>().isPlaying} facing={anim.transform.forward}");
        if (Find<PlayerPowerupController>() is PlayerPowerupController player)
            shown.Add($"ball={player.transform.position} health={player.health} speed=x{player.speedMultiplier}"
                + $" bounce=x{player.bounceMultiplier} activatePowerup={player.activatePowerup}");
        // powerupType is private, so it is read by reflection; the angle is the heading on the
        // ground, atan2(x, z), so a forward of (1, 0, 0) prints 90deg.
        foreach (var bubble in All<Powerup>())
            shown.Add($"bubble={typeof(Powerup).GetField("powerupType", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(bubble)}"
                + $"/{bubble.GetComponent<Renderer>().material.name}@{bubble.transform.position}"
                + $"/{MathF.Atan2(bubble.transform.forward.x, bubble.transform.forward.z) * 180 / MathF.PI:F0}deg");
        if (Find<ThidPersonController>() is ThidPersonController walker)
            shown.Add($"walker={walker.transform.position} facing={walker.transform.forward}");
        // The depth is minus the lowest vertex y, so flat ground prints 0.000; only the MiniGame
        // ground has a MeshFilter.
        if (Find<MeshFilter>() is MeshFilter ground) shown.Add($"dent={0 - ground.mesh.vertices.Min(v => v.y):F3}");
        return string.Join(" ", shown);
    }

    /// <summary>
    /// Gives the first match in creation order, or null when no live object has one.
    /// </summary>
    public static T Find<T>() => All<T>().FirstOrDefault();

    /// <summary>
    /// Takes one component per object, the first of that type, and only from live objects.
    /// </summary>
    public static IEnumerable<T> All<T>() => Host.Objects.Select(o => o.GetComponent<T>()).Where(c => c != null);

    static string Offset(string part)
    {
        // With no such part, offset stays null and both numbers print as empty text, giving (,).
        var offset = GameObject.Find(part)?.GetComponent<Renderer>().material.mainTextureOffset;
        return $"({offset?.x:F3},{offset?.y:F3})";
    }

    static string Tint()
    {
        // Colour parts from 0 to 1 print from 0 to 255; Status calls this only when an Animator
        // exists, and both scenes that make one also make a Fur part.
        var color = GameObject.Find("Fur").GetComponent<Renderer>().material.color;
        return $"({color.r * 255:F0},{color.g * 255:F0},{color.b * 255:F0})";
    }
}
