/*
 * Checks in-match GUI parts through commands and timed runs: GameGUI's show and hide fades, the
 * kill cam, the finger hint with its bubble, fireworks, and CallbackManager's timed jobs. Each
 * test gets a fresh scene from the constructor, and fades are checked by running Host for set
 * spans and reading alpha values partway through.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using CallbackManagement;
using RalroRo.UI;
using UnityEngine;
using Xunit;

public class MatchTests
{
    public MatchTests()
    {
        Host.NewScene();
        GameScene.Build();
    }

    [Fact]
    public void ShowFadesTheBackdropAndGroupInOnTheLayerCanvasOnce()
    {
        var gui = GameGUI.Instance;
        int hidden = 0;
        GameGUI.Show(() => hidden++);
        GameGUI.Show(() => hidden += 10);
        // The GUI sits on layer canvas 3.
        Assert.Same(ScreenSpaceCanvas.Get(3, false).transform, gui.transform.parent);
        Host.Run(0.25f);
        // Darkness fades to 0.35 in 0.5 s, so it reads 0.175 at 0.25 s; the group fades to 1 over
        // 1 s, so it reads 0.5 at 0.5 s.
        Assert.Equal(0.175f, gui.Darkness.color.a, 3);
        Host.Run(0.25f);
        Assert.Equal(0.35f, gui.Darkness.color.a, 3);
        Assert.Equal(0.5f, gui.Group.alpha, 3);
        Host.Run(0.5f);
        Assert.Equal(1, gui.Group.alpha);

        Commands.Run("hide gamegui");
        // hidden ends at 1, not 11, so only the first Show's callback ran.
        Assert.Equal(1, hidden);
        // The hide runs the callback but leaves the GUI active, with its state and darkness
        // unchanged.
        Assert.True(gui.IsActive && gui.State);
        Assert.Equal(0.35f, gui.Darkness.color.a, 3);
    }

    [Fact]
    public void KillCamSwapsTheHudAndStopsTheAbilities()
    {
        var ingame = IngameGUI.Instance;
        Commands.Run("killcam on");
        Assert.False(ingame.gameObject.activeSelf);
        Assert.True(GameGUI.Instance.KillCamGUI.activeSelf);
        // The kill cam turns off both abilities.
        Assert.False(ingame.TarAbility.enabled || ingame.SpecialAbility.enabled);

        // Set by hand so that stopkillcam has a running kill cam to stop.
        GameControl.IsKillCamRunning = true;
        Commands.Run("stopkillcam");
        Assert.False(GameControl.IsKillCamRunning);
        Assert.True(ingame.gameObject.activeSelf);
        Assert.False(GameGUI.Instance.KillCamGUI.activeSelf);
        Assert.True(ingame.TarAbility.enabled && ingame.SpecialAbility.enabled);
    }

    [Fact]
    public void ForceShowEndsTheGroupFadeAndHideGroupFadesItOut()
    {
        var gui = GameGUI.Instance;
        Commands.Run("show gamegui");
        Host.Run(0.25f);
        Commands.Run("forceshow");
        Assert.Equal(1, gui.Group.alpha);
        // forceshow jumps the group to full alpha and stops its fade job.
        Assert.False(gui.GroupFadeToken.IsRunning);

        Commands.Run("hidegroup");
        // hidegroup turns off the abilities and input at once, then fades alpha to 0 within 1 s.
        Assert.False(IngameGUI.Instance.TarAbility.enabled || IngameGUI.Instance.SpecialAbility.enabled);
        Assert.False(gui.Group.interactable);
        Host.Run(1);
        Assert.Equal(0, gui.Group.alpha);
    }

    [Fact]
    public void FingerHintPointsMovesAndCompletes()
    {
        var hint = FingerHintGUI.Instance;
        var bubble = DescriptionGUI.Instance;
        Commands.Run("hint 0.3 0.6 hint_tap");
        Host.Run(0.25f);
        // After 0.25 s, the hint sits at the given point and the bubble shows the hint_tap text.
        Assert.Equal(new Vector2(0.3f, 0.6f), hint.cachedRectTransform.anchorMin);
        Assert.True(hint.Finger.color.a >= 1);
        Assert.True(bubble.gameObject.activeInHierarchy);
        Assert.Equal("Tap here", bubble.Label.text);

        Commands.Run("move 0.5 0.4");
        Assert.Equal(new Vector2(0.5f, 0.4f), hint.cachedRectTransform.anchorMax);
        // After the move, the bubble's anchor is 0.05 above the hint's new y of 0.4.
        Assert.Equal(0.45f, bubble.cachedRectTransform.anchorMin.y, 3);

        Commands.Run("complete");
        Host.Run(0.25f);
        Assert.True(hint.Group.alpha <= 0);
        // complete fades the hint out and hides the bubble.
        Assert.False(bubble.gameObject.activeSelf);

        Commands.Run("hint 0.2 0.2");
        // A hint without a text key leaves the bubble hidden.
        Assert.False(bubble.gameObject.activeSelf);
    }

    [Fact]
    public void FireworksPlayAtRandomUpperPointsAndGrowThePool()
    {
        using (var log = new Log())
        {
            Commands.Run("fireworks 3");
            var playing = GUIFireWork.Instance.PSPool.Where(p => p.isPlaying).ToList();
            Assert.Equal(3, playing.Count);
            // Each firework starts between 0.7 and 0.95 of the height, and each one logs one
            // explosion sound name.
            Assert.All(playing, p => Assert.InRange(((RectTransform)p.transform).anchorMin.y, 0.7f, 0.95f));
            Assert.Equal(3, Regex.Matches(log.ToString(), "Fireworks_Explode").Count);

            Commands.Run("fireworks 4 0.5");
            Host.Run(0.25f);
            // With the second argument, 0.5, the count is still 3 at 0.25 s and reaches 7 by 0.5
            // s, so the pool has grown to at least seven.
            Assert.Equal(3, GUIFireWork.Instance.PSPool.Count(p => p.isPlaying));
            Host.Run(0.25f);
            Assert.Equal(7, GUIFireWork.Instance.PSPool.Count(p => p.isPlaying));
        }
    }

    class Recorder : ICallbackReceiver
    {
        /// <summary>
        /// Each call's method id and value, in order.
        /// </summary>
        public readonly List<(int id, float time)> Calls = new List<(int, float)>();

        public void OnCallback(int methodID, float time)
        {
            this.Calls.Add((methodID, time));
        }

        public void FreeTokens()
        {
        }
    }

    [Fact]
    public void CallbackJobsRunForwardInverseReversedCancelledAndDelayed()
    {
        var forward = new Recorder();
        var inverse = new Recorder();
        var reversed = new Recorder();
        var cancelled = new Recorder();
        var delayed = new Recorder();
        CallbackManager.PeriodicCallback(forward, 0, 1, 0.25f, true);
        CallbackManager.PeriodicCallbackInverse(inverse, 0, 1, 0.25f, true);
        var reverse = CallbackManager.PeriodicCallback(reversed, 0, 1, 0.5f, true);
        var cancel = CallbackManager.PeriodicCallback(cancelled, 0, 1, 0.25f, true);
        // Delayed job with id 5 after 0.25 s; the asserts show ids 0 for each step and 1 at the
        // end of the periodic jobs.
        CallbackManager.DelayedCallback(delayed, 5, 0.25f, true);
        Host.Run(0.125f);
        cancel.Cancel();
        reverse.Reverse();
        Assert.False(cancel.IsRunning);
        Assert.Empty(delayed.Calls);
        // The asserts fit steps of 1/32 s: forward's first value is 0.125 of its 0.25 s, its
        // eighth is 1, and an id-1 call follows; inverse runs from 0.875 down to 0; cancelled made
        // four calls in its 0.125 s.
        Host.Run(0.125f);

        Assert.Equal((0, 0.125f), forward.Calls[0]);
        Assert.Equal(new[] { (0, 1f), (1, 1f) }, forward.Calls.Skip(7));
        Assert.Equal((0, 0.875f), inverse.Calls[0]);
        Assert.Equal(new[] { (0, 0f), (1, 0f) }, inverse.Calls.Skip(7));
        Assert.Equal(4, cancelled.Calls.Count);
        Assert.Equal(new[] { (5, 1f) }, delayed.Calls);
        // reversed, 0.5 s long, reached 0.25 after four steps; reversing sends it back, to 0.1875
        // on the fifth call and down to 0 on the eighth, then id 1.
        Assert.Equal((0, 0.1875f), reversed.Calls[4]);
        Assert.Equal(new[] { (0, 0f), (1, 0f) }, reversed.Calls.Skip(7));
    }
}
