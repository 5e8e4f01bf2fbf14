/*
 * Builds the object tree that the GUI classes expect and sets the shared gizmo fields. Build makes
 * each part in turn. Each root except the description bubble is created inactive, its fields are
 * filled, and only then is it activated, so its components start with their references already
 * set. Make, Add and Label are the small builders the rest rely on. Panel gives the fading screens
 * their shared backdrop and group.
 */
using System.Collections.Generic;
using RalroRo.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lays out what the game's scene and prefabs would hold: each part is built inactive, wired,
/// then activated, so that its Awake sees it wired as Unity's would.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Filled by BuildGizmo and read by the gizmo command.
    /// </summary>
    public static MathCalculation Gizmo;
    /// <summary>
    /// The gizmo command sets this transform's rotation, and hands it to Gizmo only when degrees
    /// are passed.
    /// </summary>
    public static Transform GizmoRotation;

    public static void Build()
    {
        BuildGizmo();
        BuildGameGUI();
        BuildFingerHint();
        BuildFireWork();
        BuildDefeatScreen();
    }

    public static GameObject Make(string name, Transform parent, bool active = true)
    {
        var g = new GameObject(name);
        // The active state is set before parenting. Components added to an inactive object do not
        // run Awake until it is activated.
        g.SetActive(active);
        // Passing false keeps the local position, rotation and scale instead of preserving the
        // world pose.
        g.transform.SetParent(parent, false);
        return g;
    }

    public static T Add<T>(string name, Transform parent) where T : Component
    {
        // Makes an active child, whose components under an inactive root still wait for that root
        // to activate.
        return Make(name, parent).AddComponent<T>();
    }

    public static Text Label(string name, Transform parent, string text)
    {
        var label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// Wires a fading panel's backdrop (clear until shown) and group, and hides it at scale 0.
    /// </summary>
    static T Panel<T>(string name, float fadeDelay) where T : FadeableGUI<T>
    {
        // The root starts inactive until the caller has finished wiring it.
        var panel = Make(name, null, false).AddComponent<T>();
        panel.Darkness = Add<RuntimeImage>("Darkness", panel.transform);
        // The backdrop starts as fully transparent black.
        panel.Darkness.color = new Color(0, 0, 0, 0);
        panel.Group = Add<CanvasGroup>("Group", panel.transform);
        panel.Group.alpha = 0;
        panel.FadeDelay = fadeDelay;
        // No slide-in parts by default; the defeat screen replaces this list.
        panel.Herps = new HerpElement[0];
        panel.State = false;
        return panel;
    }

    static void BuildGameGUI()
    {
        // GameGUI fades with a delay of 1, while the level-up and defeat panels use 0.
        var gui = Panel<GameGUI>("GameGUI", 1);
        var ingame = Add<IngameGUI>("IngameGUI", gui.Group.transform);
        ingame.TarAbility = Add<AbilityButton>("TarAbility", ingame.transform);
        ingame.SpecialAbility = Add<AbilityButton>("SpecialAbility", ingame.transform);
        // The kill-cam group starts inactive.
        gui.KillCamGUI = Make("KillCamGUI", gui.Group.transform, false);
        Label("Replay", gui.KillCamGUI.transform, "Kill cam");
        // Activated only after its HUD and abilities are assigned.
        gui.gameObject.SetActive(true);
    }

    static void BuildFingerHint()
    {
        var hint = Make("FingerHint", null, false).AddComponent<FingerHintGUI>();
        // The group sits on the hint object itself, not on a child.
        hint.Group = hint.gameObject.AddComponent<CanvasGroup>();
        hint.Group.alpha = 0;
        hint.Finger = Add<RuntimeImage>("Finger", hint.transform);
        // The finger starts white and fully transparent.
        hint.Finger.color = new Color(1, 1, 1, 0);
        hint.gameObject.SetActive(true);
        // Unlike the other roots, the bubble is made active, so it is wired after its component
        // exists. The static Close of its base runs once it has its label.
        var bubble = Add<DescriptionGUI>("Bubble", null);
        bubble.Label = bubble.gameObject.AddComponent<Text>();
        DescriptionGUIBase<DescriptionGUI>.Close();
    }

    static void BuildFireWork()
    {
        var fireWork = Make("FireWork", null, false).AddComponent<GUIFireWork>();
        var camera = Make("WorldCamera", fireWork.transform);
        camera.AddComponent<Camera>();
        var canvas = Add<Canvas>("WorldCanvas", fireWork.transform);
        Add<ParticleSystem>("firework 1", canvas.transform);
        Add<ParticleSystem>("firework 2", canvas.transform);
        fireWork.EditorSetup();
        // Prefab is the first PSPool entry, so the pool must be non-empty once EditorSetup has
        // run.
        fireWork.Prefab = fireWork.PSPool[0];
        // The camera and canvas are turned off after setup, and the firework root is activated
        // last.
        camera.SetActive(false);
        canvas.gameObject.SetActive(false);
        fireWork.gameObject.SetActive(true);
    }

    static HerpElement Herp(string name, Transform parent, Direction direction)
    {
        var herp = Add<HerpElement>(name, parent);
        herp.Direction = direction;
        // Each herp starts inactive; its show turns it back on.
        herp.gameObject.SetActive(false);
        return herp;
    }

    static RemainingArrowGUI ArrowSlot(string name, Transform parent)
    {
        var slot = Add<RemainingArrowGUI>(name, parent);
        // The label sits on the slot's own object.
        slot.Label = slot.gameObject.AddComponent<Text>();
        return slot;
    }

    static void BuildDefeatScreen()
    {
        // The menu is built first in this method.
        var menu = Make("Menu", null, false).AddComponent<MenuStatGUI>();
        menu.StatBar = Make("StatBar", menu.transform, false);
        menu.XPText = Label("XP", menu.StatBar.transform, "");
        menu.GoldText = Label("Gold", menu.StatBar.transform, "");
        menu.GemText = Label("Gems", menu.StatBar.transform, "");
        // The page order fixes the indices that ActivateGUI uses: 0 main, 1 levels, 2 smith.
        menu.Pages = new[] { Make("MainPage", menu.transform, false), Make("LevelsPage", menu.transform, false), Make("SmithPage", menu.transform, false) };
        menu.gameObject.SetActive(true);

        var levelUp = Panel<LevelUpGUI>("LevelUpGUI", 0);
        Label("Title", levelUp.Group.transform, "Level up!");
        levelUp.gameObject.SetActive(true);

        var arrowReward = Make("ArrowRewardGUI", null, false).AddComponent<ArrowRewardGUI>();
        arrowReward.Herp = Herp("Herp", arrowReward.transform, Direction.Up);
        Label("Title", arrowReward.Herp.transform, "New arrow!");
        arrowReward.gameObject.SetActive(true);

        var over = Panel<GameOverGUI>("GameOverGUI", 0);
        var group = over.Group.transform;
        // A single top herp, holding the Defeat title.
        over.Herps = new[] { Herp("Top", group, Direction.Up) };
        Label("Title", over.Herps[0].transform, "Defeat");
        // The rewards part slides in from below.
        over.MovingHerp = Herp("Rewards", group, Direction.Down);
        over.SkullText = Label("Kills", over.MovingHerp.transform, "");
        over.XPText = Label("XP", over.MovingHerp.transform, "");
        over.GoldText = Label("Gold", over.MovingHerp.transform, "");
        over.RemainingArrowsText = Label("ArrowsTitle", group, "");
        over.RemainingArrows = new[] { ArrowSlot("Slot 0", group), ArrowSlot("Slot 1", group), ArrowSlot("Slot 2", group) };
        over.RefillHerp = Herp("Refill", group, Direction.Down);
        // The refill panel is the refill herp's own object, so when the herp is force-hidden the
        // panel turns off too.
        over.RefillPanel = over.RefillHerp.gameObject;
        over.RefillGemText = Label("Gems", over.RefillHerp.transform, "");
        over.RefillPulse = over.RefillPanel.AddComponent<Pulse>();
        // The pulse stays off until it is enabled.
        over.RefillPulse.enabled = false;
        over.BottomHerp = Herp("Bottom", group, Direction.Down);
        over.MenuGreenIcon = Make("MenuGreenIcon", over.BottomHerp.transform);
        over.SmithButton = Make("SmithButton", over.BottomHerp.transform);
        ((RectTransform)over.SmithButton.transform).anchorMin = new Vector2(0.8f, 0.1f);
        over.SmithMessage = new[] { Label("SmithMessage", over.SmithButton.transform, "New arrows!").gameObject };
        over.TransitionDelay = 1;
        over.RestockingDelay = 1;
        over.DelayBeforeAnimation = 0.5f;
        // Activated last, after all delays and parts are set.
        over.gameObject.SetActive(true);
    }

    static void BuildGizmo()
    {
        var root = Make("MathCalculation", null, false);
        Gizmo = root.AddComponent<MathCalculation>();
        Gizmo.A = Make("A", root.transform).transform;
        Gizmo.B = Make("B", root.transform).transform;
        Gizmo.AProjected = Make("AProjected", root.transform).transform;
        Gizmo.BProjected = Make("BProjected", root.transform).transform;
        GizmoRotation = Make("Rotation", root.transform).transform;
        // The lists start empty but not null, so the gizmo command can format them before anything
        // fills them.
        Gizmo.AToBAngles = new List<float>();
        Gizmo.AToBProjectedAngles = new List<float>();
        Gizmo.BToAAngles = new List<float>();
        Gizmo.BToAProjectedAngles = new List<float>();
        // Activated after A, B and the projections are assigned.
        root.SetActive(true);
    }
}
