// Stand-in for NGUI: UIScrollBar, a progress bar whose value is the scroll position of a scroll view.
public class UIScrollBar : UIProgressBar
{
}
