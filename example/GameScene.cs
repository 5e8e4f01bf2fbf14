using System.Collections.Generic;
using UnityEngine;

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
