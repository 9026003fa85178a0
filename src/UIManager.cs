/*
 * Creates, caches and tracks UI screens by name. Each screen is loaded once from Resources, or
 * made empty, and opening it adds the name to the open set and calls Show. GetUI finds only open
 * screens. Component UIs are separate instances keyed by name plus index under a given parent.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIManager
{
    private static UIManager instance;
    private readonly Dictionary<string, BaseUI> uis = new Dictionary<string, BaseUI>();
    private readonly HashSet<string> openUIs = new HashSet<string>();
    private readonly Dictionary<string, BaseUI> componentUIs = new Dictionary<string, BaseUI>();

    public static UIManager Instance
    {
        get { return instance ?? (instance = new UIManager()); }
    }

    private static BaseUI Load(string name)
    {
        var prefab = Resources.Load<GameObject>(name);
        var gameObject = prefab != null ? Object.Instantiate(prefab) : new GameObject(name);
        // Falls back to a plain BaseUI, so callers always get a component.
        return gameObject.GetComponent<BaseUI>() ?? gameObject.AddComponent<BaseUI>();
    }

    public void CreateUI(string name)
    {
        if (!uis.ContainsKey(name))
        {
            uis[name] = Load(name);
        }
        openUIs.Add(name);
        // Show runs on every CreateUI, even for a screen already open; WarnningUI takes one queued
        // warning per call.
        uis[name].Show();
    }

    public bool ContainsUI(string name)
    {
        return openUIs.Contains(name);
    }

    public BaseUI GetUI(string name)
    {
        // A hidden screen stays cached, but GetUI gives null until it is opened again.
        return ContainsUI(name) ? uis[name] : null;
    }

    public void Hide(string name)
    {
        if (openUIs.Remove(name))
        {
            uis[name].Hide();
        }
    }

    public void SetActive(GameObject gameObject, bool state)
    {
        gameObject.SetActive(state);
    }

    public void CreateComponentUI(string name, Transform parent, int index)
    {
        var ui = Load(name);
        ui.transform.SetParent(parent);
        // The key is the name with the index appended, e.g. "ContestButtonComponentUI" and 3 give
        // "ContestButtonComponentUI3"; reusing a key replaces the entry.
        componentUIs[name + index] = ui;
    }

    public BaseUI GetComponentUI(string name, int index)
    {
        return componentUIs.GetValueOrDefault(name + index);
    }

    public void DestroyComponentUI(string name, int index)
    {
        Object.Destroy(componentUIs[name + index].gameObject);
        componentUIs.Remove(name + index);
    }
}
