using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A slot that shows one arrow of the save and how many of it remain.
/// </summary>
public class RemainingArrowGUI : MonoBehaviour
{
    public Text Label;
    private ArrowSave arrow;

    public void MapArrow(ArrowSave arrow)
    {
        this.arrow = arrow;
        this.gameObject.SetActive(true);
        this.ShowRealQuantity();
    }

    public void Deactivate()
    {
        this.arrow = null;
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the part f (0 to 1) of the arrow's quantity, as a restock counts up.
    /// </summary>
    public void SetQuantity(float f)
    {
        if (this.arrow != null)
            this.Show(Mathf.RoundToInt(this.arrow.Quantity * f));
    }

    public void ShowRealQuantity()
    {
        if (this.arrow != null)
            this.Show(this.arrow.Quantity);
    }

    /// <summary>
    /// Reads the arrow from the save again, after the save has changed.
    /// </summary>
    public void RequeryArrow()
    {
        if (this.arrow != null)
            this.MapArrow(TinyData.Instance.Arrows[this.arrow.ID]);
    }

    private void Show(int quantity)
    {
        this.Label.text = ArrowDatabase.Instance.Arrows[this.arrow.ID].Name + " " + quantity.ToStringFast();
    }
}
