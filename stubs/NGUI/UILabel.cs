// Stand-in for NGUI: UILabel, a widget showing a text.
[UnityEngine.AddComponentMenu("NGUI/UI/NGUI Label")]
public class UILabel : UIWidget
{
	private string mText = string.Empty;

	public string text
	{
		get { return mText; }
		set { mText = value ?? string.Empty; }
	}
}
