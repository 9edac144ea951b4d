using UnityEngine;

/// <summary>
/// 求婚页: 选中的求婚对象
/// </summary>
public class GetMarryPage : MonoBehaviour
{
    public UILabel targetName;

    public msg_buddy selectFriend;

    public void SetSelectionFriend(msg_buddy data)
    {
        selectFriend = data;
        if (targetName == null)
        {
            targetName = gameObject.AddComponent<UILabel>();
        }
        targetName.text = data == null ? string.Empty : data.name;
    }
}
