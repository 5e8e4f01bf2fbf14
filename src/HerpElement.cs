/*
 * Slides a RectTransform between an offset of Distance above or below and its anchored origin. A
 * coroutine on unscaled time moves it, so it keeps sliding while the game is paused. A new show or
 * hide stops the current slide first.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A panel part that slides in from its direction over Duration when shown, and out to it
/// (then turns off) when hidden.
/// </summary>
public class HerpElement : MonoBehaviour
{
    public float Duration = 0.5f;
    public float Distance = 1000;
    public Direction Direction;
    private Coroutine slide;
    private Action onShown;

    private Vector2 Offset
    {
        // With Distance 1000, Up gives (0, 1000) and Down gives (0, -1000).
        get { return new Vector2(0, this.Direction == Direction.Up ? this.Distance : -this.Distance); }
    }

    public void SetNewDirection(Direction direction)
    {
        this.Direction = direction;
    }

    public void show(Action onShown = null)
    {
        this.gameObject.SetActive(true);
        this.onShown = onShown;
        this.Slide(this.Offset, Vector2.zero, this.forceShow);
    }

    public void hide()
    {
        // Hiding an element that is not active in the hierarchy does nothing.
        if (this.gameObject.activeInHierarchy)
            this.Slide(Vector2.zero, this.Offset, this.forceHide);
    }

    public void forceShow()
    {
        this.StopCoroutine(this.slide);
        ((RectTransform)this.transform).anchoredPosition = Vector2.zero;
        // Cleared before the call, so the callback runs only once even if it shows the element
        // again.
        var shown = this.onShown;
        this.onShown = null;
        if (shown != null)
            shown();
    }

    public void forceHide()
    {
        this.StopCoroutine(this.slide);
        ((RectTransform)this.transform).anchoredPosition = this.Offset;
        this.gameObject.SetActive(false);
    }

    private void Slide(Vector2 from, Vector2 to, Action end)
    {
        this.StopCoroutine(this.slide);
        this.slide = this.StartCoroutine(this.SlideEnumerator(from, to, end));
    }

    private IEnumerator SlideEnumerator(Vector2 from, Vector2 to, Action end)
    {
        for (float t = 0; t < this.Duration; t += Time.unscaledDeltaTime)
        {
            ((RectTransform)this.transform).anchoredPosition = from + (to - from) * (t / this.Duration);
            yield return null;
        }
        // The loop stops short of the target, and end snaps to the exact position.
        end();
    }
}
