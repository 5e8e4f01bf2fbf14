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
    public static MathCalculation Gizmo;
    public static Transform GizmoRotation;

    public static void Build()
    {
        BuildGizmo();
        BuildGameGUI();
        BuildFingerHint();
        BuildFireWork();
    }

    public static GameObject Make(string name, Transform parent, bool active = true)
    {
        var g = new GameObject(name);
        g.SetActive(active);
        g.transform.SetParent(parent, false);
        return g;
    }

    public static T Add<T>(string name, Transform parent) where T : Component
    {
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
        var panel = Make(name, null, false).AddComponent<T>();
        panel.Darkness = Add<RuntimeImage>("Darkness", panel.transform);
        panel.Darkness.color = new Color(0, 0, 0, 0);
        panel.Group = Add<CanvasGroup>("Group", panel.transform);
        panel.Group.alpha = 0;
        panel.FadeDelay = fadeDelay;
        panel.Herps = new HerpElement[0];
        panel.State = false;
        return panel;
    }

    static void BuildGameGUI()
    {
        var gui = Panel<GameGUI>("GameGUI", 1);
        var ingame = Add<IngameGUI>("IngameGUI", gui.Group.transform);
        ingame.TarAbility = Add<AbilityButton>("TarAbility", ingame.transform);
        ingame.SpecialAbility = Add<AbilityButton>("SpecialAbility", ingame.transform);
        gui.KillCamGUI = Make("KillCamGUI", gui.Group.transform, false);
        Label("Replay", gui.KillCamGUI.transform, "Kill cam");
        gui.gameObject.SetActive(true);
    }

    static void BuildFingerHint()
    {
        var hint = Make("FingerHint", null, false).AddComponent<FingerHintGUI>();
        hint.Group = hint.gameObject.AddComponent<CanvasGroup>();
        hint.Group.alpha = 0;
        hint.Finger = Add<RuntimeImage>("Finger", hint.transform);
        hint.Finger.color = new Color(1, 1, 1, 0);
        hint.gameObject.SetActive(true);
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
        fireWork.Prefab = fireWork.PSPool[0];
        camera.SetActive(false);
        canvas.gameObject.SetActive(false);
        fireWork.gameObject.SetActive(true);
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
        Gizmo.AToBAngles = new List<float>();
        Gizmo.AToBProjectedAngles = new List<float>();
        Gizmo.BToAAngles = new List<float>();
        Gizmo.BToAProjectedAngles = new List<float>();
        root.SetActive(true);
    }
}
