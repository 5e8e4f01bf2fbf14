/*
 * Generic singleton base for panels that show and hide with an optional dark backdrop (Darkness),
 * a CanvasGroup fade and a set of HerpElement children. show and hide start periodic callbacks
 * through CallbackManager, which calls back into OnCallback with a method ID that is routed to
 * Fading, FadingUpEnd, FadingDownEnd or GroupFade. IsActive and isTransitioning together gate
 * show, hide and forcehide, so a call made mid-fade or in the wrong state returns false and does
 * nothing. The static Show and Hide act on the singleton instance, and subclasses tune behaviour
 * by overriding Layer, HeightMatch, ReparentCanvas, show and hide.
 */
using System;
using CallbackManagement;
using RalroRo.Attributes;
using RalroRo.UI;
using UnityEngine;
using UnityEngine.UI;

public class FadeableGUI<T> : RalroRoSingleton<T>, ICallbackReceiver where T : FadeableGUI<T>
{
    /// <summary>
    /// Method IDs handed to CallbackManager and matched again in OnCallback, so each must stay
    /// distinct.
    /// </summary>
    public const int MID_FADING = 0;
    public const int MID_FADING_UP_END = 1;
    public const int MID_FADING_DOWN_END = 2;
    public const int MID_GROUP_FADE = 3;

    [SerializeField]
    private bool m_State;
    public RuntimeImage Darkness;
    public HerpElement[] Herps;
    public System.Action<float> FadeDownCallback;
    public System.Action FadeDownEndCallback;
    public System.Action FadeUpEndCallback;
    /// <summary>
    /// Callback given to show; hide and forcehide both invoke it.
    /// </summary>
    protected Action hideAction;
    /// <summary>
    /// Invoked at the end of a fade-down and by forcehide when Darkness exists; nothing in this
    /// class assigns it.
    /// </summary>
    protected Action fadeAction;

    public bool DisableCanvasDeactivation;
    public bool HideBackgroundImageOnDisable;
    public Canvas DefaultCanvas;
    private Canvas m_canvas;
    public CanvasGroup Group;
    /// <summary>
    /// When above zero, the group alpha fades over this many seconds; at zero or below, alpha is
    /// set instantly.
    /// </summary>
    public float FadeDelay;
    /// <summary>
    /// Set when a backdrop fade starts and cleared only in FadingUpEnd or FadingDownEnd, so with no
    /// Darkness it stays false.
    /// </summary>
    private bool isTransitioning;

    public JobCancellationToken FadingToken;
    public JobCancellationToken GroupFadeToken;


    [RalroRoEditor("SetDefaultCanvas")]
    public void SetDefaultCanvas()
    {
        Canvas parent = cachedTransform.GetComponentInParent<Canvas>();
        if (parent != null)
        {
            this.DefaultCanvas = parent;
        }
    }

    public bool State
    {
        get
        {
            return this.m_State;
        }
        set
        {
            this.m_State = value;
            ValidateState();
        }
    }
    public void ValidateState()
    {
        // Scale 1 shows the panel and scale 0 collapses it to nothing without deactivating its
        // GameObject.
        int state = this.m_State ? 1 : 0;
        this.cachedRectTransform.localScale = new Vector3(state, state, state);
    }

    public void OnValidate()
    {
    }
    protected virtual bool HeightMatch
    {
        get
        {
            return false;
        }
    }

    public bool IsActive { get; protected set; }

    protected Canvas GUICanvas
    {
        get
        {
            // Resolved lazily: DefaultCanvas first, otherwise the shared ScreenSpaceCanvas for
            // Layer and HeightMatch; OnCanvasAquired runs each time a canvas is taken.
            if (this.m_canvas == null && DefaultCanvas != null)
            {
                this.m_canvas = this.DefaultCanvas;
                this.OnCanvasAquired(this.m_canvas);
            }

            if (this.m_canvas == null)
            {
                this.m_canvas = ScreenSpaceCanvas.Get(this.Layer, this.HeightMatch);
                this.OnCanvasAquired(this.m_canvas);
            }
            return this.m_canvas;
        }
    }

    public virtual void OnCanvasAquired(Canvas canvas)
    {
    }

    protected virtual bool ReparentCanvas
    {
        get
        {
            return true;
        }
    }

    protected virtual int Layer
    {
        get
        {
            return 10;
        }
    }

    public bool IsTransitioning
    {
        get
        {
            return this.isTransitioning;
        }
    }

    [CBMethod]
    protected void Fading(float f)
    {
        // Maps progress f in 0..1 to backdrop alpha 0..0.35, e.g. f = 0.5 gives 0.175.
        this.Darkness.color = new Color(0f, 0f, 0f, Mathf.Lerp(0f, 0.35f, f));
        if (this.FadeDownCallback != null) this.FadeDownCallback(f);
    }

    [CBMethod(false)]
    protected void FadingUpEnd()
    {
        isTransitioning = false;
        if (this.FadeUpEndCallback != null) this.FadeUpEndCallback();
    }

    [CBMethod(false)]
    protected void FadingDownEnd()
    {
        // Last step of the hide fade: releases the transition lock, deactivates the canvas unless
        // DisableCanvasDeactivation is set, and only now clears State.
        isTransitioning = false;
        if (this.FadeDownEndCallback != null) this.FadeDownEndCallback();
        if (!this.DisableCanvasDeactivation)
        {                                                                                           
            this.GUICanvas.gameObject.SetActive(false);
        }

        if (this.Darkness != null && this.HideBackgroundImageOnDisable)
        {
            this.Darkness.gameObject.SetActive(false);
        }

        // With FadeDelay above zero the group alpha is left to its own fade.
        if(this.FadeDelay <= 0 && this.Group != null) Group.alpha = 0;
        this.State = false;
        if (this.fadeAction != null) this.fadeAction();
    }

    [CBMethod]
    protected void GroupFade(float f)
    {
        Group.alpha = f;
    }

    private void StartFade(float duration = 0.5f)
    {
        this.isTransitioning = true;
        if (this.HideBackgroundImageOnDisable)
        {
            this.Darkness.gameObject.SetActive(true);
        }
        // A fade already running is reversed in place with a new end ID, so the backdrop turns
        // back from its current alpha instead of jumping.
        if (this.FadingToken.IsRunning)
        {
            this.FadingToken.SetMethodIDs(MID_FADING, MID_FADING_UP_END);
            this.FadingToken.Reverse();
        }
        else
        {
           this.FadingToken = CallbackManager.PeriodicCallback(this, MID_FADING, MID_FADING_UP_END, duration, true);
        }
    }

    private void StopFade(float duration = 0.5f)
    {
        this.isTransitioning = true;
        if (this.FadingToken.IsRunning)
        {
            this.FadingToken.SetMethodIDs(MID_FADING, MID_FADING_DOWN_END);
            this.FadingToken.Reverse();
        }
        else
        {
            // No fade running, so a fresh inverse periodic callback starts the fade-down that ends
            // in FadingDownEnd.
            this.FadingToken = CallbackManager.PeriodicCallbackInverse(this, MID_FADING, MID_FADING_DOWN_END, duration, true);
        }
    }

    protected virtual bool show(Action onHide = null)
    {
        // Refuses while a fade is running or the panel is already shown.
        if (this.isTransitioning || this.IsActive) return false;
        if (!this.cachedGameObject.activeInHierarchy) this.cachedGameObject.SetActive(true);
        this.State = true;
        this.hideAction = onHide;
        this.IsActive = true;

        if (this.ReparentCanvas)
        {
            this.GUICanvas.gameObject.SetActive(true);
            // worldPositionStays false keeps the panel's local layout when it moves under the
            // canvas.
            this.cachedTransform.SetParent(GUICanvas.transform, false);
        }

        if (this.Group != null)
        {
            Group.blocksRaycasts = true;
            Group.interactable = true;
            if (this.FadeDelay > 0)
            {
                // Group alpha is driven through GroupFade over FadeDelay seconds.
                this.GroupFadeToken = CallbackManager.PeriodicCallback(this, MID_GROUP_FADE, FadeDelay, true);
            }
            else
            {
                Group.alpha = 1;
            }
        }

        if (Herps != null)
        {
            for (int i = 0, iLen = Herps.Length; i < iLen; i++)
            {
                this.Herps[i].show();
            }
        }


        if (this.Darkness != null)
        {
            StartFade(0.5f);
        }
        return true;
    }
    protected virtual bool forcehide()
    {
        // Immediate hide with no fades: alpha, State, Herps and backdrop are reset at once;
        // running tokens are not cancelled here.
        if (this.isTransitioning || !this.IsActive) return false;
        this.IsActive = false;

        if (this.Group != null)
        {
            this.Group.alpha = 0;
            Group.blocksRaycasts = false;
            Group.interactable = false;
        }
        this.State = false;

        if (this.Herps != null)
        {

            for (int i = 0, iLen = Herps.Length; i < iLen; i++)
                this.Herps[i].forceHide();
        }

        if (this.Darkness != null)
        {
            this.Darkness.color = Color.black.SetAlpha(0);
            if (this.fadeAction != null)
                fadeAction();
        }
        if (hideAction != null)
        {
            this.hideAction();
        }

        return true;
    }

    protected virtual bool hide()
    {
        // Herps fade themselves out; without them the whole object is switched off at once.
        // hideAction runs right away, before any backdrop fade ends.
        if (this.isTransitioning || !this.IsActive) return false;
        this.IsActive = false;
        this.HideGroup();
        if (this.Herps != null)
        {

            for (int i = 0, iLen = Herps.Length; i < iLen; i++)
                this.Herps[i].hide();
        }
        else this.gameObject.SetActive(false);

        if (this.Darkness != null)
        {
            StopFade();
        }
        else
        {
            // No backdrop fade will run, so State is cleared here instead of in FadingDownEnd.
            this.State = false;
        }

        if (this.hideAction != null)
        {
            this.hideAction();
        }

        return true;
    }

    public static void Show(Action onHide = null)
    {
        // Init runs before Instance is used; Hide does not call it.
        FadeableGUI<T>.Init();
        RalroRoSingleton<T>.Instance.show(onHide);
    }

    public static void Hide()
    {
        RalroRoSingleton<T>.Instance.hide();

    }

    public virtual void HideGroup()
    {

        if (this.Group != null)
        {
            if (this.FadeDelay > 0)
            {
                // When Darkness exists and FadeDelay is zero, alpha is zeroed later in
                // FadingDownEnd.
                GroupFadeToken = CallbackManager.PeriodicCallbackInverse(this, MID_GROUP_FADE, FadeDelay, true);
            }
            else if (Darkness == null)
            {
                Group.alpha = 0;
                Debug.Log("Instant hide");
            }

            Group.blocksRaycasts = false;
            Group.interactable = false;
        }
    }

    public virtual void OnCallback(int methodID, float time)
    {
        // IDs not listed here are ignored.
        switch (methodID)
        {
            case MID_FADING:
                Fading(time);
                break;
            case MID_FADING_UP_END:
                FadingUpEnd();
                break;
            case MID_FADING_DOWN_END:
                FadingDownEnd();
                break;
            case MID_GROUP_FADE:
                GroupFade(time);
                break;

        }
    }

    public virtual void FreeTokens()
    {
        // Stops both fades.
        FadingToken.Cancel();
        GroupFadeToken.Cancel();
    }

    public virtual void OnDisable()
    {
        // Stops both fades when the object is disabled, so no callback reaches it while inactive.
        FadingToken.Cancel();
        GroupFadeToken.Cancel();


    }
}
