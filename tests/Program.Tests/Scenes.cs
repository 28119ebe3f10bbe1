using System;
using UnityEngine;

// Builds scene objects as a scene holds them: the component's inspector values are set while its
// GameObject is still inactive, so Awake and OnEnable see them, as in a loaded scene.
public static class Scenes
{
    public static T Make<T>(string name, Action<T> inspector = null, Transform parent = null) where T : Component
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        if (parent != null) go.transform.SetParent(parent);
        T component = go.AddComponent<T>();
        inspector?.Invoke(component);
        go.SetActive(true);
        return component;
    }
}
