using System;

namespace RalroRo.Attributes
{
    /// <summary>
    /// Where RalroRoSingleton finds T's prefab in Resources when the scene has none.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class RalroRoSingletonAttribute : Attribute
    {
        public bool LoadFromPrefab;
        public string PrefabName;
    }
}
