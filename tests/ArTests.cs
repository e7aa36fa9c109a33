/*
 * Tests of the AR scene. Each test enters the scene from a new chooser run and then checks one of
 * four things: how a tap moves the girl, how a pinch scales her, when the camera is set to
 * continuous autofocus, or when the AR notes appear. The checks read the girl's transform and
 * animator, the camera's focus mode, or the status line that Play.Run returns.
 */
using UnityEngine;
using Vuforia;
using Xunit;

public class ArTests
{
    static Transform EnterAr()
    {
        Play.Start();
        // CameraDevice.Instance is a single object that Play.Reset puts back without clearing, so
        // its focus mode would carry over from an earlier test. Setting it to normal here means
        // any continuous mode seen later was set during this run.
        CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_NORMAL);
        Play.Run("UIMainSceneManager.StartNewScene");
        return Play.Find<CloneEri>().character.transform;
    }

    [Fact]
    public void ATapOnTheGroundSendsTheGirlRunningThenWalkingThenSheStands()
    {
        Transform girl = EnterAr();
        Animator animator = Play.Find<CloneEri>().animatorController;
        Play.Run("tap 900 1400", "PlanTrackAr.Tap", "wait 1");
        Assert.Equal("start", animator.state);
        Assert.Equal(12, animator.GetInteger("animation"));
        Assert.Equal(30, girl.eulerAngles.y, 0);
        // One second later she is on entry 11, and two seconds after that she has stopped on an
        // idle entry from 0 to 9.
        Play.Run("wait 1");
        Assert.Equal(11, animator.GetInteger("animation"));
        Play.Run("wait 2");
        Assert.InRange(animator.GetInteger("animation"), 0, 9);
        Assert.InRange(Vector3.Distance(girl.position, new Vector3(2.5f, 0, 4.31f)), 0.2f, 0.32f);

        Vector3 stopped = girl.position;
        Play.Run("tap 540 1900", "PlanTrackAr.Tap", "wait 1");
        Assert.Equal(stopped, girl.position);
    }

    [Fact]
    public void PinchingScalesTheGirlBetweenOneAndTen()
    {
        Transform girl = EnterAr();
        Play.Run("pinch -100");
        Assert.Equal(Vector3.one, girl.localScale);
        girl.localScale = Vector3.one * 5;
        Play.Run("pinch 100");
        Assert.True(girl.localScale.x > 5);
        girl.localScale = Vector3.one * 5;
        Play.Run("pinch -100");
        Assert.True(girl.localScale.x < 5);
        girl.localScale = Vector3.one * 10;
        Play.Run("pinch 100");
        Assert.Equal(Vector3.one * 10, girl.localScale);
    }

    [Fact]
    public void AutofocusIsContinuousAfterStartAfterVuforiaStartsAndAfterResume()
    {
        EnterAr();
        string continuous = "focus FOCUS_MODE_CONTINUOUSAUTO";
        Assert.Contains(continuous, Program.Status());
        CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_NORMAL);
        // The Vuforia stub fires its started callbacks one second after the scene starts, so this
        // wait sets continuous focus again.
        Assert.Contains(continuous, Play.Run("wait 1"));
        CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_NORMAL);
        // Pausing leaves the focus at normal, and resuming sets it back to continuous.
        Assert.DoesNotContain(continuous, Play.Run("pause"));
        Assert.Contains(continuous, Play.Run("resume"));
    }

    [Fact]
    public void ArNotesShowEveryThreeSecondsOrOnTapOncePerRun()
    {
        EnterAr();
        Assert.Contains("<color=green>Track AR</color>", Program.Status());
        Assert.Contains("take a photo", Play.Run("wait 3"));
        Assert.Contains("flat surface", Play.Run("UINoteHowtoPlay.TapMessage"));
        Assert.Contains("Zoom</color> Character", Play.Run("UINoteHowtoPlay.TapMessage"));
        Assert.Contains("<color=red>Move</color> the girl", Play.Run("wait 3"));
        // Each note shows only once per run. After all of them have shown, neither a tap nor
        // leaving and entering AR again brings one back.
        Assert.DoesNotContain("note", Play.Run("UINoteHowtoPlay.TapMessage"));
        Assert.DoesNotContain("note", Play.Run("UIMainSceneManager.Back", "UIMainSceneManager.StartNewScene"));
    }
}
