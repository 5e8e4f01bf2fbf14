/*
 * Gives each subclass T one lazily loaded, shared instance parsed from a JSON text asset in
 * Resources, or a fresh new T() when no asset exists. Static fields belong to each closed generic
 * type, so every T gets its own instance and file names.
 */
using UnityEngine;


using RalroRo.Extensions;
using RalroRo.Helpers;

[JsonLoader]
public abstract class JsonLoader<T>
    where T : JsonLoader<T>, new()
{
    public const string EDITOR_PATH = "Assets/Data/";
    public const string RESOURCES_PATH = "Assets/Resources/";
    /// <summary>
    /// Serves as the Resources.Load key, so it has no extension; for a subclass named Foo it is
    /// "Foo_json", and SERIALIZED_ASSET_FILENAME becomes "Assets/Resources/Foo_json.txt".
    /// </summary>
    public static string SERIALIZED_FILE = typeof(T).Name + "_json";
    public static string SERIALIZED_FILENAME_WITHEXTENSION = SERIALIZED_FILE + ".txt";

    public static string SERIALIZED_ASSET_FILENAME = RESOURCES_PATH + SERIALIZED_FILENAME_WITHEXTENSION;
    public static string SERIALIZED_PERSISTENT_FILENAME = PathHelper.Documents + SERIALIZED_FILENAME_WITHEXTENSION;

    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
                LoadFromResources();

            return instance;
        }
    }

    /// <summary>
    /// The next Instance read reloads from Resources.
    /// </summary>
    public static void RecacheInstance()
    {
        instance = null;
    }

    public static void LoadFromResources()
    {
        Debug.Log("Loaded from resources: " + SERIALIZED_FILE);
        var asset = Resources.Load<TextAsset>(SERIALIZED_FILE);
        instance = asset == null ? new T() : asset.text.FromJsonString<T>();

        if (asset != null)
            Resources.UnloadAsset(asset);
    }
}
