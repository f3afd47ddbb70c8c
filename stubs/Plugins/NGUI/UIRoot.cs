// Replaces NGUI's UIRoot: the top of a UI hierarchy; keeps the design resolution.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public int manualWidth = 1280;
    public int manualHeight = 720;
}
