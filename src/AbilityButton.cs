using UnityEngine;

/// <summary>
/// A match ability on the overlay; it can be used only while enabled.
/// </summary>
public class AbilityButton : MonoBehaviour
{
    public void ForceStop()
    {
        this.enabled = false;
    }

    public void ForceStart()
    {
        this.enabled = true;
    }
}
