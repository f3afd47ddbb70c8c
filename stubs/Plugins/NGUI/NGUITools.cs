// Replaces NGUI's NGUITools: the helper calls the game makes (adding a prefab under a parent,
// destroying children, layers, finding the camera that draws a layer, an inclusive random range).
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
    // Instantiates prefab as a child of parent at the parent's origin, unrotated, scale 1, on
    // the parent's layer.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    // Destroys every child of t. They are taken off t at once, so t has no children on return;
    // the objects themselves go at the end of the frame.
    public static void DestroyChildren(this Transform t)
    {
        if (t == null) return;
        List<GameObject> children = new List<GameObject>();
        for (int i = 0; i < t.childCount; ++i) children.Add(t.GetChild(i).gameObject);
        foreach (GameObject child in children)
        {
            child.transform.parent = null;
            Object.Destroy(child);
        }
    }

    // Puts every descendant of t (not t itself) on layer.
    public static void SetChildLayer(Transform t, int layer)
    {
        for (int i = 0; i < t.childCount; ++i)
        {
            Transform child = t.GetChild(i);
            child.gameObject.layer = layer;
            SetChildLayer(child, layer);
        }
    }

    // The camera that draws layer: a UI camera first, then the main camera, then any camera.
    public static Camera FindCameraForLayer(int layer)
    {
        int mask = 1 << layer;

        foreach (UICamera uiCamera in Object.FindObjectsOfType<UICamera>())
        {
            Camera cam = uiCamera.GetComponent<Camera>();
            if (cam != null && (cam.cullingMask & mask) != 0) return cam;
        }

        Camera main = Camera.main;
        if (main != null && (main.cullingMask & mask) != 0) return main;

        foreach (Camera cam in Object.FindObjectsOfType<Camera>())
        {
            if ((cam.cullingMask & mask) != 0) return cam;
        }
        return null;
    }

    // A random integer from min to max, both included.
    public static int RandomRange(int min, int max)
    {
        if (min >= max) return min;
        return Random.Range(min, max + 1);
    }
}
