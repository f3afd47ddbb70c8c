// Replaces NGUI's UIWidgetContainer: the base of UI behaviours that hold widgets (buttons, grids, bars, toggles).
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
}
