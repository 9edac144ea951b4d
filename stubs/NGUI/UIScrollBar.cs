// Stand-in for NGUI: UIScrollBar, a progress bar whose value is the scroll position of a scroll view.
[UnityEngine.AddComponentMenu("NGUI/Interaction/NGUI Scroll Bar")]
public class UIScrollBar : UIProgressBar
{
}
