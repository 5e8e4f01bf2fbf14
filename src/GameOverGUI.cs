/*
 * Game-over screen. On show it totals enemy rewards from the current stat and runs a coroutine
 * chain: wait for the first Herp, slide MovingHerp down, count the reward down while the stat
 * panel counts up, slide back, optionally show level-up and arrow reward, animate restocking,
 * offer a refill, then reveal the bottom buttons and start a tutorial or an interstitial ad. Taps
 * cut most waits short.
 */
using System.Collections;
using RalroRo.Attributes;
using UnityEngine;
using UnityEngine.UI;

[RalroRoSingleton(LoadFromPrefab = true, PrefabName = "GUI/Game/GameOverGUI")]
public class GameOverGUI : FadeableGUI<GameOverGUI>
{

    public GameObject RefillPanel;
    public Pulse RefillPulse;
    public HerpElement RefillHerp;
    public HerpElement BottomHerp;
    public RemainingArrowGUI[] RemainingArrows;
    public Text RemainingArrowsText;
    public GameObject MenuGreenIcon;
    public Text RefillGemText;
    public float TransitionDelay;
    public float RestockingDelay;
    LevelReward cachedEnemyReward;
    LevelStat currentStat;

    public HerpElement MovingHerp;
    public GameObject SmithButton;
    public GameObject[] SmithMessage;
    public float DelayBeforeAnimation;
    public Text SkullText;
    public Text XPText;
    public Text GoldText;
    protected override bool show(System.Action onHide = null)
    {
        ValidateGUI();
        return base.show(onHide);
    }
    void ValidateGUI()
    {
        AudioManagerGenerated.Assets_Music_Taltelio_Draralor_Game_Over_mp3.PlayOverLay(0.3f);
        cachedGameObject.SetActive(true);
        // A fresh total each time; only rewards whose source is Enemy are collected.
        cachedEnemyReward = new LevelReward();
        currentStat = GameControl.CurrentStat;
        var rewards = currentStat.RewardStats;
        for (int i = 0; i < rewards.Count; i++)
        {
            if (rewards[i].RewardSourceType == LevelRewardSourceType.Enemy)
            {
                rewards[i].Collect(cachedEnemyReward);
            }
        }
        MenuStatGUI.Show(false);
        // Negative offsets hide the reward in the stat panel; RefreshStat shrinks them to 0 so the
        // panel appears to count up.
        MenuStatGUI.Instance.FakeXP = -cachedEnemyReward.XP;
        MenuStatGUI.Instance.FakeGold = -cachedEnemyReward.Gold;


        RemainingArrowsText.text = LanguageManager.Get("arrows_remaining");

        MenuGreenIcon.SetActive(TinyData.HasClaimableDailyMission);

        // New-arrow message shows outside endless mode when HasNewContent, unless the level's
        // PostTutorial is 2 and tutorial 2 is not done.
        bool showNewArrowMessage = !GameControl.IsEndlessMode
            && (GameControl.CurrentLevel.PostTutorial != 2 || TinyData.IsTutorialCompleted(2))
            && TinyData.HasNewContent;

        for (int i = 0; i < SmithMessage.Length; i++)
        {
            SmithMessage[i].SetActive(showNewArrowMessage);
        }




        RefillHerp.gameObject.SetActive(false);
        RefreshRemainingGameArrows();


        StartCoroutine(Transition());
    }

    private IEnumerator Transition()
    {
        // Relies on Herps having at least one element.
        yield return new WaitForSeconds(Herps[0].Duration);

        SetupEnemyReward();

        MovingHerp.SetNewDirection(Direction.Down);
        MovingHerp.show();

        // A tap ends the wait early and forceShow snaps the slide to its end.
        yield return StartCoroutine(SkipEnumerator(MovingHerp.Duration, MovingHerp.forceShow));

        yield return StartCoroutine(SkipEnumerator(DelayBeforeAnimation, null));

        yield return StartCoroutine(EnemyRewardEnumerator());

        MovingHerp.SetNewDirection(Direction.Up);
        MovingHerp.hide();

        yield return StartCoroutine(SkipEnumerator(MovingHerp.Duration, MovingHerp.forceHide));


        // On level-up, OnEnd(true) runs only after LevelUpGUI reports it is done.
        if (TinyData.DidLevelUpWithLastWin)
            LevelUpGUI.Show(() => StartCoroutine(OnEnd(true)));
        else StartCoroutine(OnEnd(false));
    }

    private IEnumerator OnEnd(bool levelUpped = false)
    {

        RemainingArrowsText.text = LanguageManager.Get("restock");
        float t = 0;
        // Turns elapsed time into progress, e.g. RestockingDelay 2 and t 0.5 give f 0.25.
        float denominator = 1F / RestockingDelay;
        bool skipped = false;

        if (levelUpped)
        {
            ArrowRewardGUI.Instance.Show();
            yield return new WaitForSeconds(ArrowRewardGUI.Instance.Herp.Duration);

            yield return StartCoroutine(SkipEnumerator(DelayBeforeAnimation, null));
            ArrowRewardGUI.Instance.Hide();

        }
        while (t < RestockingDelay && !skipped)
        {
            // f is taken before t advances, so the first frame shows 0.
            float f = t * denominator;
            t += Time.unscaledDeltaTime;
            RemainingArrows[0].SetQuantity(f);
            RemainingArrows[1].SetQuantity(f);
            RemainingArrows[2].SetQuantity(f);
            yield return null;
        }
        RemainingArrows[0].ShowRealQuantity();
        RemainingArrows[1].ShowRealQuantity();
        RemainingArrows[2].ShowRealQuantity();
        RemainingArrowsText.text = LanguageManager.Get("arrows_remaining");

        if (Store.CanRefill)
        {
            RefillGemText.text = Store.RefillPrice.ToStringFast();
            RefillHerp.show(() => { RefillPulse.enabled = true; });
        }

        // Cleared by BottomHerp's completion callback; OnFinish waits for it.
        bool block = true;
        BottomHerp.show(() => block = false);

        while (block)
        {
            yield return null;
        }
        OnFinish();
    }

    void OnFinish()
    {
        // Special-arrow tutorial first, else a new-arrow tutorial, else the menu stat GUI plus an
        // interstitial.
        if (TinyData.PlaySpecialArrowTutorial)
        {
            var element = SmithButton.AddComponent<TutorialElement>();
            element.Step = 0;
            element.SequenceID = 5;
            TutorialManager.StartSequence(element.SequenceID);
            TutorialManager.PauseAdvance();
        }
        else if (TinyData.NewArrowIndex > -1)
        {
            var element = SmithButton.AddComponent<TutorialElement>();
            element.Step = 0;
            element.SequenceID = 25;
            TutorialManager.StartSequence(element.SequenceID, true);
            TutorialManager.PauseAdvance();

            // Points the second message of sequence 25 at the new arrow's own tutorial text.
            Tutorials.GetCachedInfo(25).Messages[1].Text.Key = JsonLoader<ArrowDatabase>.Instance.Arrows[TinyData.NewArrowIndex].TutorialMessage.Key;
        }
        else
        {
            MenuStatGUI.Instance.ActivateGUI(1, true);
            TinyAds.ShowInterstitial();
        }
    }

    void RefreshRemainingGameArrows()
    {
        // Slot 0 always shows arrow 0; slots 1 and 2 show SelectedArrows[0] and [1].
        RemainingArrows[0].MapArrow(TinyData.Instance.Arrows[0]);
        for (int i = 0; i < 2; i++)
        {
            // Slot 2 is switched off when its selection is -1 or both special slots hold the same
            // arrow.
            if (TinyData.Instance.SelectedArrows[i] != -1 && (!TinyData.SameSpecialArrow || i != 1))
            {
                RemainingArrows[i + 1].MapArrow(TinyData.Instance.Arrows[TinyData.Instance.SelectedArrows[i]]);
            }
            else
            {
                RemainingArrows[i + 1].Deactivate();
            }
        }
    }


    public void RefillAll()
    {

        RefillPanel.SetActive(false);
        RemainingArrows[0].RequeryArrow();
        RemainingArrows[1].RequeryArrow();
        RemainingArrows[2].RequeryArrow();
    }

    /// <summary>
    /// Uses scaled Time.deltaTime, unlike the unscaled loops; onSkip runs only when a tap ended it.
    /// </summary>
    private IEnumerator SkipEnumerator(float duration, System.Action onSkip)
    {
        float t = 0;
        bool skipped = false;
        while (t < duration && !skipped)
        {
            if (Input.GetMouseButtonDown(0))
            {
                skipped = true;
            }
            t += Time.deltaTime;
            yield return null;
        }
        if (skipped && onSkip != null) onSkip();
    }

    private void SetupEnemyReward()
    {
        XPText.text = cachedEnemyReward.XP.ToStringFast();
        GoldText.text = cachedEnemyReward.Gold.ToStringFast();
        SkullText.text = GameControl.EnemiesKilled.ToStringFast();
    }

    private IEnumerator EnemyRewardEnumerator()
    {
        float t = 0;
        float denominator = 1F / TransitionDelay;
        float f = 0;
        bool skipped = false;

        while (t < TransitionDelay && !skipped)
        {
            // Progress goes 0 to 1 so 1 - f counts down, e.g. Gold 100 at f 0.25 shows 75.
            f = t * denominator;
            t += Time.unscaledDeltaTime;
            RefreshStat(1 - f, cachedEnemyReward);
            if (Input.GetMouseButtonDown(0))
            {
                skipped = true;
            }
            yield return null;
        }
        // Ends at zero whether finished or skipped.
        RefreshStat(0, cachedEnemyReward);
    }

    void RefreshStat(float f, LevelReward reward)
    {
        // Displayed value and offset move together: shown 75 means FakeGold -75.
        int res = Mathf.RoundToInt(reward.Gold * f);
        MenuStatGUI.Instance.FakeGold = -res;
        GoldText.text = res.ToString();

        res = Mathf.RoundToInt(reward.XP * f);
        MenuStatGUI.Instance.FakeXP = -res;
        XPText.text = res.ToString();
    }

    public void OnMenuButton()
    {
        CommonButtonActions.OnMenuButton(true);
    }

    public void OnRestartButton()
    {
        CommonButtonActions.OnRestartButton();
       
    }

    public void OnSmithButton()
    {
        CommonButtonActions.OnSmithButton();
    }
    public void OnNextLevelButton()
    {
        CommonButtonActions.OnNextLevelButton();
    }

    public void OnTryToRefill()
    {
        // Arrow slots are requeried only when the refill succeeded.
        if (CommonButtonActions.OnTryToRefill())
            RefillAll();
    }
}
