// Stand-in for NGUI: UISlider, a progress bar the player can drag.
[UnityEngine.AddComponentMenu("NGUI/Interaction/NGUI Slider")]
public class UISlider : UIProgressBar
{
}
