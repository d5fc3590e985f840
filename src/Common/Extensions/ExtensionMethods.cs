using System.Collections.Generic;
using UnityEngine;

public static class ExtensionMethods
{
    public static RectTransform rectTransform(this Component component) =>
        component.transform as RectTransform ?? component.gameObject.AddComponent<RectTransform>();

    public static List<T> GetListComponent<T>(this Transform parent)
    {
        var list = new List<T>();
        for (int i = 0; i < parent.childCount; i++)
        {
            var c = parent.GetChild(i).GetComponent<T>();
            if (c != null) list.Add(c);
        }
        return list;
    }

    public static int ActiveChildCount(this Transform parent)
    {
        int count = 0;
        for (int i = 0; i < parent.childCount; i++)
            if (parent.GetChild(i).gameObject.activeSelf) count++;
        return count;
    }

    public static void SetParentAndResetTransform(this Transform child, Transform parent)
    {
        child.SetParent(parent, false);
        child.localPosition = Vector3.zero;
        child.localScale = Vector3.one;
        child.localRotation = Quaternion.identity;
    }

    public static void SetAnchor(this RectTransform rect, AnchorPresets preset, int offsetX = 0, int offsetY = 0)
    {
        if (preset == AnchorPresets.StretchAll)
        {
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.one;
            rect.offsetMin = Vector2.zero;
            rect.offsetMax = Vector2.zero;
        }
        else
        {
            rect.anchorMin = rect.anchorMax = new Vector2(0.5f, 0.5f);
        }
        rect.anchoredPosition = new Vector2(offsetX, offsetY);
    }

    public static string NumberToString(this int number) => CommonStaticFields.NumberToString(number);

    public static string ReplaceSymboByNewLine(this string text) => text.Replace("$", "\n");
}
