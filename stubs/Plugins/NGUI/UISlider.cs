// Replaces NGUI's UISlider: a progress bar the player can drag; its value works as UIProgressBar's.
public class UISlider : UIProgressBar
{
}
