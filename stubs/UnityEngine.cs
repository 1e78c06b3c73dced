/*
 * Stand-in for the Unity engine, which can't be had here. The scene is the list of objects alive.
 * An asset bundle is the names of its assets, one a line.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    static readonly List<Object> alive = new();
    public string name;

    // Every object made is alive in the scene until Destroy takes it away.
    public Object() { alive.Add(this); }

    public static T[] FindObjectsOfType<T>() where T : Object => alive.OfType<T>().ToArray();
    public static void Destroy(Object obj) => alive.Remove(obj);
}

public class GameObject : Object
{
    // Makes the component and runs its Awake, as Unity does.
    public T AddComponent<T>() where T : MonoBehaviour, new()
    {
        var component = new T();
        typeof(T).GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
        return component;
    }
}

public class MonoBehaviour : Object { }

public class AssetBundle : Object
{
    Stream stream;

    // Null when the stream names no asset, as Unity gives for data it cannot load. As in Unity,
    // the bundle reads from the stream for as long as it is loaded.
    public static AssetBundle LoadFromStream(Stream stream) => Names(stream).Count == 0 ? null : new AssetBundle { stream = stream };

    // Null when the bundle holds no asset of that name.
    public T LoadAsset<T>(string name) where T : Object, new() => Names(stream).Contains(name) ? new T { name = name } : null;

    static List<string> Names(Stream stream)
    {
        stream.Position = 0;
        return new StreamReader(stream).ReadToEnd().Split('\n').Select(l => l.Trim()).Where(l => l != "").ToList();
    }
}
