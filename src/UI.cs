using System;
using System.Collections.Generic;
using UnityEngine;

// The game's UI helpers: the panels under the UI root, their elements, floating texts and message boxes.
public static class UI
{
    static Dictionary<Type, IPanel> mPanels = new Dictionary<Type, IPanel>();
    static GameObject mRoot;

    public static GameObject Root
    {
        get
        {
            if (mRoot == null)
            {
                mRoot = new GameObject("UI Root");
                mRoot.AddComponent<UIRoot>();
            }
            return mRoot;
        }
    }

    public static void AddPanel<T>(T panel) where T : IPanel
    {
        mPanels[typeof(T)] = panel;
    }

    // The registered panel, else a new one from its layout UI/<name> under the UI root.
    public static T GetPanel<T>() where T : IPanel
    {
        IPanel panel;
        if (mPanels.TryGetValue(typeof(T), out panel) && panel != null)
        {
            return (T)panel;
        }
        return OBJ.CreateObject("UI/" + typeof(T).Name, Root.transform).GetComponent<T>();
    }

    // Every T below root, inactive ones too, by the name of its GameObject.
    public static Dictionary<string, T> GetUIElement<T>(Transform root) where T : Component
    {
        Dictionary<string, T> elements = new Dictionary<string, T>();
        foreach (T element in root.GetComponentsInChildren<T>(true))
        {
            elements[element.gameObject.name] = element;
        }
        return elements;
    }

    public static void UpdateItemIconSprite(UISprite sprite, string atlasName, string spriteName)
    {
        sprite.spriteName = spriteName;
    }

    public static void FloatingBox(string text, int offsetY = 100, Color color = default(Color), int width = 400, string layer = "UI", string sound = null)
    {
        if (sound != null)
        {
            SOUND.PlaySound(sound);
        }
        GameObject box = OBJ.CreateObject("UI/FloatingBox", Root.transform);
        box.transform.localPosition = new Vector3(0f, offsetY, 0f);
        UILabel label = box.transform.Find("Text").GetComponent<UILabel>();
        label.text = text;
        label.width = width;
        if (!color.Equals(default(Color)))
        {
            label.color = color;
        }
    }

    // A box with the text and Yes/No buttons; a click closes it and calls back true or false.
    public static void MessageBox_YesNo(string text, Action<bool> callback)
    {
        GameObject box = OBJ.CreateObject("UI/MessageBox_YesNo", Root.transform);
        box.transform.Find("Text").GetComponent<UILabel>().text = text;
        UIEventListener.Get(box.transform.Find("Yes").gameObject).onClick = go => { UnityEngine.Object.Destroy(box); callback(true); };
        UIEventListener.Get(box.transform.Find("No").gameObject).onClick = go => { UnityEngine.Object.Destroy(box); callback(false); };
    }

    public static void ReleaseWait()
    {
        LogSystem.Log("Wait released");
    }
}
