/*
 * Checks each thing the game does by feeding it the same input lines the example reads. Each test
 * loads a scene, runs lines of keys, axes, touch, dent or seconds, and then reads the components
 * directly: font size, face texture offsets, animator state and parameters, boost fields, bubble
 * transforms, ground vertices and walker position. Private fields such as powerupType and
 * availableSpawnPoints are read by name through Field.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using Xunit;
using static Play;

/// <summary>One test for each thing the game does.</summary>
public class JobTests
{
    const float PoseRowX = -0.0015f, BallRowX = -0.001f;

    [Fact]
    public void Title_pulses_between_30_and_80_and_any_key_loads_the_MiniGame()
    {
        Load("Title");
        var text = Scenes.Find<TMP_Text>();
        // The size moves one point per frame from 30: 0.8333 s is 50 frames, which reaches 80. One
        // frame back gives 79, 48 more frames give 31, then 30, and the next frame turns it up to
        // 31 again.
        Run("0.8333");
        Assert.Equal(80, text.fontSize);
        Run("");
        Assert.Equal(79, text.fontSize);
        Run("0.8");
        Assert.Equal(31, text.fontSize);
        Run("");
        Assert.Equal(30, text.fontSize);
        Run("");
        Assert.Equal(31, text.fontSize);
        // Space is released in this frame, and the scene change takes effect at the frame's end,
        // so the MiniGame is already active when Run returns.
        Run("Space");
        Assert.Equal("MiniGame", SceneManager.GetActiveScene().name);
        Assert.NotNull(Scenes.Find<BallController>());
    }

    [Fact]
    public void Pose_keys_set_face_animation_run_tint_and_character()
    {
        Load("Pose");
        var anim = Scenes.Find<Animator>();
        // Bottom-face columns follow EXPRESSION: Q gives DAMAGE (4), W gives IDLE (0), E gives
        // PICKUP (2) and R gives SPEED (6).
        Run("Q");
        Assert.Equal(Column(4, PoseRowX), Face("BottomFace").x, 3);
        Assert.Equal("Old Man Idle", anim.state);
        Run("W");
        Assert.Equal(Column(0, PoseRowX), Face("BottomFace").x, 3);
        Run("E");
        Assert.Equal(Column(2, PoseRowX), Face("BottomFace").x, 3);
        Assert.Equal("Victory", anim.state);
        Run("R");
        Assert.Equal(Column(6, PoseRowX), Face("BottomFace").x, 3);
        // M toggles moving: stopping sets the IDLE column 0, and moving again sets the SPEED
        // column 6.
        Run("M");
        Assert.True(anim.GetBool("isMoving"));
        Run("M");
        Assert.False(anim.GetBool("isMoving"));
        Assert.Equal(Column(0, PoseRowX), Face("BottomFace").x, 3);
        Run("M");
        Assert.Equal(Column(6, PoseRowX), Face("BottomFace").x, 3);
        int runStyle = anim.GetInteger("runStyle");
        Run("N");
        Assert.Equal(runStyle + 1, anim.GetInteger("runStyle"));
        Run("C");
        Assert.Equal(FurrColors[1], GameObject.Find("Fur").GetComponent<Renderer>().material.color);
        Run("P");
        Assert.Equal(-0.44f, Face("BottomFace").y, 3);
    }

    [Fact]
    public void Pose_face_starts_on_its_character_faces_the_camera_blinks_and_talks_with_its_audio_or_T()
    {
        Load("Pose");
        var boy = GameObject.Find("BubbleBoy").transform;
        // The camera stands at (0, 1, 5), so the boy at the origin should face along +z towards
        // it.
        Near((Camera.main.transform.position - boy.position).normalized, boy.forward);
        Assert.Equal(-0.29f, Face("TopFace").y, 3);
        var open = Face("TopFace").x;
        // A blink moves the top face one atlas column, 0.125 to the right, within about two
        // seconds, and it moves back 5 to 7 frames later.
        Assert.InRange(FramesUntilChange("TopFace", 121), 55, 121);
        Assert.Equal(open + 0.125f, Face("TopFace").x, 3);
        Assert.InRange(FramesUntilChange("TopFace", 10), 5, 7);
        Assert.Equal(open, Face("TopFace").x, 3);
        // The mouth stays still until talk starts the audio and stops again once a second talk
        // ends it; T toggles the same flapping.
        Assert.Equal(0, FramesUntilChange("BottomFace", 30));
        Run("talk");
        Assert.InRange(FramesUntilChange("BottomFace", 19), 1, 19);
        Run("talk");
        Assert.Equal(0, FramesUntilChange("BottomFace", 30));
        Run("T");
        Assert.InRange(FramesUntilChange("BottomFace", 19), 1, 19);
        Run("T");
        Assert.Equal(0, FramesUntilChange("BottomFace", 30));
    }

    [Fact]
    public void Ball_face_runs_with_the_stick_cheers_with_a_boost_blinks_and_talks()
    {
        var tints = new HashSet<Color>();
        var runStyles = new HashSet<int>();
        // Seeds 1 to 4 must give more than one fur tint and run style, each taken from its allowed
        // set.
        for (int seed = 1; seed <= 4; seed++)
        {
            Load("MiniGame", seed);
            tints.Add(GameObject.Find("Fur").GetComponent<Renderer>().material.color);
            runStyles.Add(Scenes.Find<Animator>().GetInteger("runStyle"));
        }
        Assert.Subset(new HashSet<Color>(FurrColors), tints);
        Assert.Subset(new HashSet<int> { 0, 1, 2, 3, 4 }, runStyles);
        Assert.True(tints.Count > 1 && runStyles.Count > 1);
        var anim = Scenes.Find<Animator>();
        Run("Horizontal=1");
        Assert.True(anim.GetBool("isMoving"));
        // Moving shows the SPEED face (column 6), and its blink is the next column, 7.
        Assert.Equal(Column(6, BallRowX), Face("BottomFace").x, 3);
        Assert.InRange(FramesUntilChange("TopFace", 121, "Horizontal=1"), 1, 121);
        Assert.Equal(Column(7, BallRowX), Face("TopFace").x, 3);
        Run("");
        Assert.False(anim.GetBool("isMoving"));
        Assert.Equal(Column(0, BallRowX), Face("BottomFace").x, 3);
        Run("talk");
        Assert.InRange(FramesUntilChange("BottomFace", 19), 1, 19);
        // Touching a bubble plays Victory and shows the PICKUP face, column 2.
        Run("talk touch");
        Assert.Equal("Victory", anim.state);
        Assert.Equal(Column(2, BallRowX), Face("BottomFace").x, 3);
    }

    [Fact]
    public void Ball_rolls_with_the_stick_twice_as_far_under_a_speed_boost_and_bounces_from_the_ground_higher_under_a_bounce_boost()
    {
        Load("MiniGame");
        Bubbles(Powerup.PowerupType.Speed);
        var ball = Scenes.Find<BallController>().transform;
        // At roll speed 5, one second of full stick moves the ball 5 on x; under the Speed boost's
        // x2, one second back moves it 10, from 5 to -5.
        Run("Horizontal=1 1");
        Assert.Equal(5, ball.position.x, 1);
        Run("touch");
        Run("Horizontal=-1 1");
        Assert.Equal(-5, ball.position.x, 1);
        Run("Jump 0.2");
        // A bounce height of 1 gives a peak near 1; the Bounce boost at x3 raises it to near 3.
        Assert.Equal(1, Peak(ball, "Jump"), 0.1f);

        Load("MiniGame");
        Bubbles(Powerup.PowerupType.Bounce);
        Run("");
        Run("touch");
        Assert.Equal(3, Peak(Scenes.Find<BallController>().transform, "Jump"), 0.1f);
    }

    [Fact]
    public void Bubbles_take_a_random_type_with_its_material_and_go_when_touched()
    {
        var types = new HashSet<Powerup.PowerupType>();
        for (int seed = 1; seed <= 3; seed++)
        {
            Load("MiniGame", seed);
            Run("");
            foreach (var bubble in Scenes.All<Powerup>())
            {
                // Each bubble's material name must match its type name, and the three seeds must
                // yield more than one type.
                var type = Field<Powerup.PowerupType>(bubble, "powerupType");
                Assert.Equal(type.ToString(), bubble.GetComponent<Renderer>().material.name);
                types.Add(type);
            }
        }
        Assert.True(types.Count > 1);
        var touched = Scenes.All<Powerup>().First();
        Run("touch");
        Assert.True(Scenes.Find<PlayerPowerupController>().activatePowerup);
        Assert.DoesNotContain(touched, Scenes.All<Powerup>());
    }

    [Theory]
    [InlineData(Powerup.PowerupType.Speed, 100, 2, 1)]
    [InlineData(Powerup.PowerupType.Health, 120, 1, 1)]
    [InlineData(Powerup.PowerupType.Bounce, 100, 1, 3)]
    public void Boosts_last_five_seconds_then_multipliers_return_to_one(Powerup.PowerupType type, float health, float speed, float bounce)
    {
        Load("MiniGame");
        Bubbles(type);
        var player = Scenes.Find<PlayerPowerupController>();
        Run("");
        Run("touch");
        // Health adds 20 to 100, while Speed sets x2 and Bounce x3 for as long as the boost lasts.
        Assert.Equal((health, speed, bounce, true), (player.health, player.speedMultiplier, player.bounceMultiplier, player.activatePowerup));
        // 4.9 s after the touch the boost still runs; 0.2 s more passes five seconds and resets
        // both multipliers, while health keeps its gain.
        Run("4.9");
        Assert.True(player.activatePowerup);
        Run("0.2");
        Assert.Equal((health, 1f, 1f, false), (player.health, player.speedMultiplier, player.bounceMultiplier, player.activatePowerup));
    }

    [Fact]
    public void Spawner_puts_a_bubble_at_each_child_point_and_a_new_one_ten_seconds_after_a_pickup()
    {
        Load("MiniGame");
        var spawner = Scenes.Find<PowerupSpawner>();
        Run("");
        var points = new[] { "Point1", "Point2", "Point3" }.Select(name => GameObject.Find(name).transform).ToArray();
        Assert.Equal(points, Scenes.All<Powerup>().Select(bubble => bubble.transform.parent));
        Assert.All(Scenes.All<Powerup>(), bubble => Assert.Equal(bubble.transform.parent.position, bubble.transform.position));
        Run("touch");
        // With the ball at the origin, Point1 at squared distance 16 is nearest, so its bubble
        // goes and it becomes the only free point.
        Assert.Equal(2, Scenes.All<Powerup>().Count());
        Assert.Equal(new[] { points[0] }, Field<List<Transform>>(spawner, "availableSpawnPoints"));
        // No bubble returns within 9.9 s; by 10.1 s one is back at Point1 and no point is free.
        Run("9.9");
        Assert.Equal(2, Scenes.All<Powerup>().Count());
        Run("0.2");
        Assert.Equal(points[0], Scenes.All<Powerup>().Last().transform.parent);
        Assert.Empty(Field<List<Transform>>(spawner, "availableSpawnPoints"));
    }

    [Fact]
    public void Bubbles_spin_each_at_its_own_speed_between_10_and_50_degrees_a_second()
    {
        Load("MiniGame");
        Run("");
        var bubbles = Scenes.All<Powerup>().Select(bubble => bubble.transform).ToArray();
        var before = bubbles.Select(bubble => bubble.forward).ToArray();
        Run("1");
        // The turn is the angle between the old and new forward on the ground; the clamp stops
        // rounding from pushing the dot product past 1, where Acos gives NaN.
        var turned = bubbles.Select((bubble, i) => System.MathF.Acos(System.Math.Clamp(
            before[i].x * bubble.forward.x + before[i].z * bubble.forward.z, -1, 1)) * 180 / System.MathF.PI).ToArray();
        Assert.All(turned, angle => Assert.InRange(angle, 10, 50));
        // Three different angles show that each bubble spins at its own speed.
        Assert.Equal(3, turned.Distinct().Count());
    }

    [Fact]
    public void Ball_dents_the_ground_near_it_more_the_longer_it_stays()
    {
        Load("MiniGame");
        var ground = Scenes.Find<MeshFilter>().mesh;
        // Half a second is 30 frames of contact at the origin. The ground sits at y = -0.5, so the
        // point is (0, 0.5, 0) in its space: vertex 40 at (0, 0, 0) is pushed straight down, and
        // corner vertex 0 is pushed mostly outward and less far down.
        Run("dent 0.5");
        var first = ground.vertices;
        Assert.True(first[40].y < -0.1f);
        Assert.True(first[40].y < first[0].y && first[0] != new Vector3(-4, 0, -4));
        Run("dent 0.5");
        Assert.True(ground.vertices[40].y < first[40].y);
        var second = ground.vertices;
        // Without dent the mesh keeps its vertices exactly.
        Run("0.5");
        Assert.Equal(second, ground.vertices);
    }

    [Fact]
    public void Walker_moves_with_the_camera_turns_to_its_motion_and_jumps_from_the_floor_back_to_it()
    {
        Load("Walk");
        var walker = Scenes.Find<ThidPersonController>().transform;
        // The camera looks along +z, so Horizontal moves the walker along +x and Vertical along
        // +z, about 5 a second, and the walker turns to face its motion.
        Run("Horizontal=1 1");
        Near(new Vector3(5, 0, 0), walker.position, 1);
        Near(new Vector3(1, 0, 0), walker.forward);
        Run("Vertical=1 1");
        Near(new Vector3(5, 0, 5), walker.position, 1);
        Near(new Vector3(0, 0, 1), walker.forward);
        Run("Jump 0.2");
        // A jump peaks near 2.5 and lands exactly on y = 0, where the floor plane clamps the move;
        // jumping while moving gives the same peak.
        Assert.Equal(2.5f, Peak(walker, "Jump"), 0.1f);
        Assert.Equal(0, walker.position.y);
        Assert.Equal(2.5f, Peak(walker, "Horizontal=1 Jump"), 0.1f);
    }
}
