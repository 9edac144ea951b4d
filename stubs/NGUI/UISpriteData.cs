// Stand-in for NGUI: UISpriteData, one sprite of an atlas (name and size).
public class UISpriteData
{
	public string name = "Sprite";

	public int width;

	public int height;
}
