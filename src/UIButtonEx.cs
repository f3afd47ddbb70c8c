using System.Collections.Generic;

/// <summary>
/// A button that also runs onPressed when pressed and onReleased when released, for the
/// press-and-hold tooltips.
/// </summary>
public class UIButtonEx : UIButton
{
    public List<EventDelegate> onPressed = new List<EventDelegate>();
    public List<EventDelegate> onReleased = new List<EventDelegate>();

    void OnPress(bool isPressed)
    {
        EventDelegate.Execute(isPressed ? onPressed : onReleased);
    }
}
