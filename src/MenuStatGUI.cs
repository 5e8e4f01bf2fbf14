using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu's pages (0 main, 1 levels, 2 smith) and its stat bar, which shows the save's totals
/// plus FakeXP and FakeGold, so that a screen can hold back a reward the save already holds.
/// </summary>
public class MenuStatGUI : RalroRoSingleton<MenuStatGUI>
{
    public GameObject StatBar;
    public GameObject[] Pages;
    public Text XPText;
    public Text GoldText;
    public Text GemText;
    public int FakeXP;
    public int FakeGold;

    /// <summary>
    /// Shows the stat bar, with the main page when showPages, else with none.
    /// </summary>
    public static void Show(bool showPages)
    {
        Instance.ActivateGUI(showPages ? 0 : -1, true);
    }

    /// <summary>
    /// Turns page on and the other pages off (-1 for none), and the stat bar on or off.
    /// </summary>
    public void ActivateGUI(int page, bool showStatBar)
    {
        for (int i = 0; i < this.Pages.Length; i++)
            this.Pages[i].SetActive(i == page);
        this.StatBar.SetActive(showStatBar);
    }

    private void Update()
    {
        var save = TinyData.Instance;
        this.XPText.text = (save.XP + this.FakeXP).ToStringFast();
        this.GoldText.text = (save.Gold + this.FakeGold).ToStringFast();
        this.GemText.text = save.Gems.ToStringFast();
    }
}
