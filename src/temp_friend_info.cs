/*
 * Binds one buddy record to a list row that shows its name, highlights while hovered, and hands
 * the record to the marry page's friend selection on click.
 */
using UnityEngine;

public class temp_friend_info : MonoBehaviour {

    public UILabel Name;
    public UISprite Selection;
    msg_buddy _data;
    public void Awake()
    {
        UIEventListener.Get(gameObject).onClick = OnClickName;
        UIEventListener.Get(gameObject).onHover = OnHoverName;
    }

    public void SetData( msg_buddy data )
    {
        _data = data;
        // A null record is still stored, so the old name stays on screen while a click passes
        // null.
        if( data != null)
            Name.text = _data.name;
    }

    public void closeSelection()
    {
        NGUITools.SetActive(Selection.gameObject, false);
    }
    public void OnClickName(GameObject go)
    {
        GUIManager.MarryPanel._getMarryPage.SetSelectionFriend(_data);
    }

    public void OnHoverName(GameObject go, bool state)
    {
        NGUITools.SetActive(Selection.gameObject, state);
    }
}
