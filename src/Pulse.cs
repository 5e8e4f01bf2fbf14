/*
 * Scales by 1 plus Amount times a sine of unscaled time, so 0.1 swings between 0.9 and 1.1.
 * Disabling resets the scale and phase.
 */
using UnityEngine;

/// <summary>
/// Pulses its object's scale while enabled.
/// </summary>
public class Pulse : MonoBehaviour
{
    public float Speed = 6;
    public float Amount = 0.1f;
    private float time;

    private void Update()
    {
        this.time += Time.unscaledDeltaTime;
        float scale = 1 + this.Amount * Mathf.Sin(this.time * this.Speed);
        this.transform.localScale = new Vector3(scale, scale, scale);
    }

    private void OnDisable()
    {
        this.time = 0;
        this.transform.localScale = new Vector3(1, 1, 1);
    }
}
