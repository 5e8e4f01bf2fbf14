/// <summary>
/// What the buttons of the match's end screens do.
/// </summary>
public static class CommonButtonActions
{
    public static void OnMenuButton(bool showStatBar)
    {
        GameOverGUI.Hide();
        MenuStatGUI.Instance.ActivateGUI(0, showStatBar);
    }

    public static void OnRestartButton()
    {
        GameOverGUI.Hide();
        GameControl.StartLevel(GameControl.CurrentLevel.Index);
    }

    public static void OnSmithButton()
    {
        GameOverGUI.Hide();
        MenuStatGUI.Instance.ActivateGUI(2, true);
    }

    public static void OnNextLevelButton()
    {
        GameOverGUI.Hide();
        GameControl.StartLevel(GameControl.CurrentLevel.Index + 1);
    }

    /// <summary>
    /// Buys the refill with gems; true when it was bought.
    /// </summary>
    public static bool OnTryToRefill()
    {
        var save = TinyData.Instance;
        int price = Store.RefillPrice;
        if (!Store.CanRefill || save.Gems < price)
            return false;
        save.Gems -= price;
        foreach (var arrow in save.Arrows)
            arrow.Quantity = arrow.Max;
        return true;
    }
}
