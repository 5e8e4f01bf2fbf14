using RalroRo.Attributes;
using UnityEngine;

/// <summary>
/// A behaviour with one live instance: the one in the scene, else its [RalroRoSingleton] prefab
/// from Resources, else a new GameObject holding T.
/// </summary>
public class RalroRoSingleton<T> : MonoBehaviour where T : RalroRoSingleton<T>
{
    private static T s_Instance;

    public static T Instance
    {
        get
        {
            Init();
            return s_Instance;
        }
    }

    public static void Init()
    {
        if (s_Instance)
            return;
        s_Instance = FindObjectOfType<T>();
        var attribute = (RalroRoSingletonAttribute)System.Attribute.GetCustomAttribute(typeof(T), typeof(RalroRoSingletonAttribute));
        if (!s_Instance && attribute != null && attribute.LoadFromPrefab)
        {
            var prefab = Resources.Load<GameObject>(attribute.PrefabName);
            if (prefab)
                s_Instance = Instantiate(prefab).GetComponent<T>();
        }
        if (!s_Instance)
            s_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
    }

    public Transform cachedTransform
    {
        get { return this.transform; }
    }

    public RectTransform cachedRectTransform
    {
        get { return (RectTransform)this.transform; }
    }

    public GameObject cachedGameObject
    {
        get { return this.gameObject; }
    }

    /// <summary>
    /// Fills the serialized references from the children, as the editor's setup button does.
    /// </summary>
    public virtual void EditorSetup()
    {
    }
}
