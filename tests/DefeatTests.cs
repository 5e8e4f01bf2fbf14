/*
 * Drives the defeat screen through the gameover, levelup and button commands and checks its
 * counters, arrow slots, refill and the tutorial that follows. The constructor resets the static
 * data, the tutorials and the scene, and xunit runs it before each test; tests that call new
 * DefeatTests() use it to start over partway through. Host.Run advances game time, so timed counts
 * and fades are read at set moments.
 */
using System.Linq;
using RalroRo.UI;
using UnityEngine;
using Xunit;

public class DefeatTests
{
    public DefeatTests()
    {
        TinyData.RecacheInstance();
        Tutorials.RecacheInstance();
        // Cleared so that a sequence left by an earlier test can't carry into this one.
        TutorialManager.CurrentSequence = -1;
        Host.NewScene();
        GameScene.Build();
    }

    static string[] Slots()
    {
        // Only slots whose objects are active count, so a slot that is left out shows as a shorter
        // array.
        return GameOverGUI.Instance.RemainingArrows.Where(s => s.gameObject.activeSelf).Select(s => s.Label.text).ToArray();
    }

    [Fact]
    public void DefeatScreenCountsEnemyRewardsDownThenRestocksAndOffersARefill()
    {
        using (var log = new Log())
        {
            var gui = GameOverGUI.Instance;
            var menu = MenuStatGUI.Instance;
            // Three skulls. XP and gold from the two enemy entries sum to 40+2=42 and 120+3=123,
            // and the level entry's 10 and 50 are not counted; the menu's fake totals start at
            // minus those sums.
            Commands.Run("gameover 3 enemy:40:120 level:10:50 enemy:2:3");
            Assert.Equal(-42, menu.FakeXP);
            Assert.Equal(-123, menu.FakeGold);
            Assert.Equal(new[] { "Wooden 30", "Fire 3", "Ice 5" }, Slots());
            Host.Run(1.5f);
            // After 1.5 s, the counters show the full totals.
            Assert.Equal(new[] { "3", "42", "123" }, new[] { gui.SkullText.text, gui.XPText.text, gui.GoldText.text });
            Host.Run(0.5f);
            int xp = int.Parse(gui.XPText.text);
            // Half a second later, XP is counting down, and the menu's fake XP stays the negative
            // of what the screen shows.
            Assert.InRange(xp, 1, 41);
            Assert.Equal(-xp, menu.FakeXP);

            // A click skips the count: 0.125 s later, XP reads 0 and fake gold is back at 0.
            Host.Click();
            Host.Run(0.125f);
            Assert.Equal("0", gui.XPText.text);
            Assert.Equal(0, menu.FakeGold);
            Host.Run(0.75f);
            Assert.Equal("Restocking...", gui.RemainingArrowsText.text);
            // While restocking, the wooden count is below its full 30.
            Assert.InRange(int.Parse(Slots()[0].Split(' ')[1]), 1, 29);

            Host.Run(2);
            // Two seconds on, all slots are full again, the refill costs 7 gems and the ads line
            // has been logged.
            Assert.Equal(new[] { "Wooden 30", "Fire 3", "Ice 5" }, Slots());
            Assert.Equal("Arrows remaining", gui.RemainingArrowsText.text);
            Assert.Equal("7", gui.RefillGemText.text);
            Assert.True(gui.RefillPulse.enabled);
            Assert.Equal("1200", menu.XPText.text);
            Assert.True(menu.Pages[1].activeSelf);
            Assert.Contains("[ads]", log.ToString());
        }
    }

    [Theory]
    [InlineData("gameover 0", true)]
    [InlineData("gameover 0 endless", false)]
    [InlineData("gameover 0 post:2", false)]
    public void SmithMessagesFollowTheEndlessAndTutorialRule(string command, bool shown)
    {
        TinyData.Instance.CompletedTutorials = new int[0];
        Commands.Run(command);
        // The smith message shows only in the plain case; endless or post:2 hides it.
        Assert.Equal(shown, GameOverGUI.Instance.SmithMessage[0].activeSelf);
    }

    [Fact]
    public void ArrowSlotsLeaveOutASameOrMissingSpecial()
    {
        TinyData.Instance.SelectedArrows = new[] { 1, 1 };
        Commands.Run("gameover 0");
        // A second pick equal to the first adds no slot.
        Assert.Equal(new[] { "Wooden 30", "Fire 3" }, Slots());

        // Resets everything before the second case.
        new DefeatTests();
        TinyData.Instance.SelectedArrows = new[] { -1, 2 };
        Commands.Run("gameover 0");
        // A missing pick, -1, adds no slot.
        Assert.Equal(new[] { "Wooden 30", "Ice 5" }, Slots());
    }

    [Fact]
    public void FollowUpsPreferTheSpecialArrowTutorialThenTheNewArrowOne()
    {
        TinyData.Instance.SpecialArrowTutorialPending = true;
        TinyData.Instance.NewArrow = 2;
        Commands.Run("gameover 0");
        Host.Run(5);
        // The pending special-arrow tutorial wins: sequence 5 runs paused, the finger points at
        // the smith, and the menu's second page stays hidden.
        Assert.Equal(5, TutorialManager.CurrentSequence);
        Assert.True(TutorialManager.IsAdvancePaused);
        Assert.Equal(new Vector2(0.8f, 0.1f), FingerHintGUI.Instance.cachedRectTransform.anchorMin);
        Assert.Equal("Pick a special arrow at the smith", DescriptionGUI.Instance.Label.text);
        Assert.False(MenuStatGUI.Instance.Pages[1].activeSelf);

        new DefeatTests();
        TinyData.Instance.NewArrow = 2;
        Commands.Run("gameover 0");
        Host.Run(5);
        // Without the pending flag, the new arrow 2 leads to sequence 25, whose second message is
        // about the ice arrow.
        Assert.Equal(25, TutorialManager.CurrentSequence);
        Assert.Equal("arrow_ice", Tutorials.GetCachedInfo(25).Messages[1].Text.Key);
    }

    [Fact]
    public void LevelUpHoldsTheRestockUntilItsHideAndHidesFadeTheCanvasOut()
    {
        TinyData.Instance.LevelUpWithLastWin = true;
        var levelUp = LevelUpGUI.Instance;
        Commands.Run("gameover 0");
        Host.Run(3.125f);
        Commands.Run("levelup close");
        // The first close leaves the level-up screen active, and the restock still waits half a
        // second later.
        Assert.True(levelUp.IsActive);
        Host.Run(0.5f);
        Assert.Equal("Arrows remaining", GameOverGUI.Instance.RemainingArrowsText.text);

        Commands.Run("levelup close");
        // The second close starts the restock at once.
        Assert.Equal("Restocking...", GameOverGUI.Instance.RemainingArrowsText.text);
        Assert.True(ArrowRewardGUI.Instance.Herp.gameObject.activeSelf);
        var canvas = levelUp.transform.parent.gameObject;
        Host.Run(0.25f);
        // Halfway through the half-second hide, darkness is at half of 0.35, and the canvas turns
        // off when the fade ends.
        Assert.Equal(0.175f, levelUp.Darkness.color.a, 3);
        Assert.True(canvas.activeSelf);
        Host.Run(0.25f);
        Assert.False(canvas.activeSelf);

        Commands.Run("button menu");
        Assert.True(MenuStatGUI.Instance.Pages[0].activeSelf);
        Host.Run(0.5f);
        Assert.False(GameOverGUI.Instance.transform.parent.gameObject.activeSelf);
    }

    [Fact]
    public void RefillSpendsGemsOnlyWhenThereAreEnough()
    {
        TinyData.Instance.Gems = 6;
        Commands.Run("gameover 0");
        Commands.Run("button refill");
        // 6 gems are below the cost of 7, so nothing changes.
        Assert.Equal(6, TinyData.Instance.Gems);
        Assert.Equal("Fire 3", Slots()[1]);

        TinyData.Instance.Gems = 7;
        Commands.Run("button refill");
        Assert.Equal(0, TinyData.Instance.Gems);
        // With 7 gems, the gems go to 0, fire arrows refill to 10 and the panel closes.
        Assert.Equal("Fire 10", Slots()[1]);
        Assert.False(GameOverGUI.Instance.RefillPanel.activeSelf);
    }
}
