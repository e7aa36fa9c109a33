/*
 * Tests of the chooser scene. Each test starts a new run through Play and drives it with typed
 * commands such as buttons, waits, taps, pinches and drags. It then checks the live objects or the
 * status line that Play.Run returns.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ChooserTests
{
    [Fact]
    public void OutfitsSpawnAtTheSpawnPointWrapBothWaysAndReset()
    {
        Play.Start();
        CloneEri clone = Play.Find<CloneEri>();
        Assert.Equal("normal", clone.character.name);
        Assert.Equal(Play.Find<Transform>("Spawn").position, clone.character.transform.position);

        // Next false steps from normal to bikini, Next with no argument goes back to normal, and
        // Next true steps on to pijama.
        Assert.Contains("| bikini at", Play.Run("CloneEri.Next false"));
        Assert.Contains("| normal at", Play.Run("CloneEri.Next"));
        Assert.Contains("| pijama at", Play.Run("CloneEri.Next true"));
        Assert.Single(PlayerLoop.live.OfType<Animator>());

        clone.character.transform.position = new Vector3(1, 0, 2);
        Play.Run("CloneEri.ResetChar");
        Assert.Equal(Vector3.zero, clone.character.transform.position);
        Assert.InRange(clone.animatorController.GetInteger("animation"), 0, 9);
    }

    /// <summary>
    /// Presses the button the given number of times and reads a value after each press. It returns
    /// the distinct values sorted, so a comparison checks which entries were reached, not their
    /// order.
    /// </summary>
    static string[] Presses(string button, int times, Func<string> read)
    {
        return Enumerable.Range(0, times).Select(i => { Play.Run(button); return read(); }).Distinct().OrderBy(s => s).ToArray();
    }

    [Fact]
    public void AnimationButtonsStepThroughEveryEntry()
    {
        Play.Start();
        Animator animator = Play.Find<CloneEri>().animatorController;
        // Expected values are strings sorted the same way. For example, numbers(17, 8) gives "17"
        // to "24", the eight dance states.
        Func<int, int, string[]> numbers = (from, count) => Enumerable.Range(from, count).Select(i => i.ToString()).OrderBy(s => s).ToArray();
        Assert.Equal(numbers(0, 10), Presses("UIMainSceneManager.Action", 10, () => animator.GetInteger("animation").ToString()));
        Assert.Equal(numbers(0, 17), Presses("UIMainSceneManager.Pose", 17, () => animator.state));
        Assert.Equal(numbers(17, 8), Presses("UIMainSceneManager.Dance", 8, () => animator.state));
        Assert.Equal(Enumerable.Range(1, 8).Select(i => "emo" + i).ToArray(), Presses("UIMainSceneManager.Feel", 8, () => animator.trigger));
    }

    [Fact]
    public void MenuSlidesOutAtStartInOnAKeyAndOutFiveSecondsLater()
    {
        Play.Start();
        // Waits add up across Run calls. The menu is still in at 4.5 and 4.9 seconds after the tap
        // and out again by 5.9 seconds.
        Assert.Contains("menu at x -400", Play.Run("wait 2"));
        Assert.Contains("menu at x 100", Play.Run("tap 10 10", "wait 4.5"));
        Assert.Contains("menu at x 100", Play.Run("wait 0.4"));
        Assert.Contains("menu at x -400", Play.Run("wait 1"));
    }

    [Fact]
    public void ChooserNotesShowEveryThreeSecondsOrOnTapOncePerRun()
    {
        Play.Start();
        // The greeting is still up at 2.9 seconds. At 3.0 the Zoom note replaces it, and a tap
        // brings up the Rotate note.
        Assert.Contains("note \"Nice to meet you !\"", Play.Run("wait 2.9"));
        Assert.Contains("<color=blue>Zoom</color>", Play.Run("wait 0.1"));
        Assert.Contains("<color=blue>Rotate</color>", Play.Run("UINoteHowtoPlay.TapMessage"));
        Assert.DoesNotContain("note", Play.Run("UINoteHowtoPlay.TapMessage"));
        Assert.DoesNotContain("note", Play.Run("UIMainSceneManager.StartNewScene", "UIMainSceneManager.Back"));
    }

    [Fact]
    public void ChooserCameraZoomsWithinItsLimitsAndOrbitsOnShortDrags()
    {
        Play.Start();
        Camera camera = Camera.main;
        Play.Run("pinch -300");
        // Each pinch unit widens the view by 1/64 degree: 60 + 300/64 = 64.69. Two pinches of -700
        // would pass 75 and are held there. Six pinches of 700 take off 65.6, which would give
        // 9.4, so the view is held at 10.
        Assert.Equal(60 + 300 / 64f, camera.fieldOfView, 3);
        Play.Run("pinch -700", "pinch -700");
        Assert.Equal(75, camera.fieldOfView);
        Play.Run(Enumerable.Repeat("pinch 700", 6).ToArray());
        Assert.Equal(10, camera.fieldOfView);

        // A 10-pixel drag turns the camera 2 degrees about (0, 1, 0) at distance 4. The 300-pixel
        // drag leaves the angle at 2.
        Play.Run("drag 10 0");
        Assert.Equal(2, camera.transform.eulerAngles.y, 3);
        Assert.Equal(4, Vector3.Distance(camera.transform.position, Vector3.up), 3);
        Play.Run("drag 300 0");
        Assert.Equal(2, camera.transform.eulerAngles.y, 3);
    }

    [Fact]
    public void OrbitCameraFollowsTheMouseWithPitchHeldInItsLimits()
    {
        Play.Start();
        Transform orbit = Play.Find<UIControl>().transform;
        Play.Run("drag 10 0");
        Assert.Equal(5, orbit.eulerAngles.y, 3);
        Assert.Equal(10, Vector3.Distance(orbit.position, Play.Find<Transform>("Spawn").position), 3);
        // A y drag of -1000 holds pitch at 80. A drag of 2000 holds it at -20, which eulerAngles
        // reports as 340.
        Play.Run("drag 0 -1000");
        Assert.Equal(80, orbit.eulerAngles.x, 3);
        Play.Run("drag 0 2000");
        Assert.Equal(340, orbit.eulerAngles.x, 3);
    }

    [Fact]
    public void OwnedOutfitOpensTheArSceneBackReturnsAndQuitEnds()
    {
        Play.Reset();
        Console.SetIn(new StringReader("UIMainSceneManager.StartNewScene\nUIMainSceneManager.Back\nUIMainSceneManager.Back\nUIMainSceneManager.Quit\nwait 1\n"));
        Program.Main();
        // The test expects each line that logs a camera position to start with the scene's name.
        // The second Back asks for build index -1, which the SceneManager stub rejects with the
        // logged error.
        string[] lines = Play.log.ToString().Split('\n').Where(l => l.Contains(" | camera at ")).Select(l => l.Split(' ')[0]).ToArray();
        Assert.Equal(new[] { "NoneAR", "AR", "NoneAR", "NoneAR" }, lines);
        Assert.Contains("Error: Scene with build index -1", Play.log.ToString());
    }

    static Transform Bone(Transform parent, float y)
    {
        Transform bone = new GameObject("Bone").transform;
        bone.parent = parent;
        bone.localPosition = new Vector3(0, y, 0);
        return bone;
    }

    [Fact]
    public void ChangeLookTogglesTheHeadTurningTowardThePlayerWithinItsLimits()
    {
        Play.Start();
        Assert.Contains("| look look-off", Play.Run("UILookPlayerCustoms.ChangeLook"));
        Assert.False(HeadLookController.activeEffect);

        // A girl facing +z with a three-bone neck and an arm, the player's camera off to her right.
        GameObject girl = new GameObject("Girl");
        // The head is two 0.2 steps above the first bone, at height 1.4, the camera's height. From
        // there the camera is 90 degrees of yaw away. The 20-degree bending limit cuts that to 20,
        // and the arm, with effect 0, stays at 0.
        Transform first = Bone(girl.transform, 1), arm = Bone(first, 0), head = Bone(Bone(first, 0.2f), 0.2f);
        HeadLookController look = girl.AddComponent<HeadLookController>();
        look.segments = new[] { new BendingSegment { firstTransform = first, lastTransform = head, maxBendingAngle = 20 } };
        look.nonAffectedJoints = new[] { new NonAffectedJoints { joint = arm, effect = 0 } };
        Camera.main.transform.position = new Vector3(10, 1.4f, 0);
        Play.Run("wait 2");
        Assert.Equal(0, head.eulerAngles.y);

        Assert.Contains("| look look-on", Play.Run("UILookPlayerCustoms.ChangeLook", "wait 2"));
        Assert.Equal(20, head.eulerAngles.y, 1);
        Assert.Equal(0, arm.eulerAngles.y, 3);
    }
}
