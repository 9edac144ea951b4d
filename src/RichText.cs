/*
 * Keeps a text string, mirrors it to a UILabel and, on click, passes the first [url=...] target to
 * UrlTrigger.Linkfun. The label is looked up on the same object the first time text is set, if
 * none was assigned.
 */
using UnityEngine;

/// <summary>
/// 带链接的文字: 点击时执行其中 [url=xxx] 链接
/// </summary>
public class RichText : MonoBehaviour
{
    public UILabel label;

    private string _text = string.Empty;

    public string text
    {
        get
        {
            return _text;
        }
        set
        {
            // Null becomes empty, so GetUrl can search _text without a null check.
            _text = value ?? string.Empty;
            if (label == null)
            {
                label = GetComponent<UILabel>();
            }
            if (label != null)
            {
                label.text = _text;
            }
        }
    }

    /// <summary>
    /// 第一个链接
    /// </summary>
    public string GetUrl()
    {
        int start = _text.IndexOf("[url=");
        if (start < 0)
        {
            return null;
        }
        // Skips the five characters of "[url=": for "go [url=abc] now" the result is "abc", and
        // "[url=]" or a missing "]" gives null.
        start += 5;
        int end = _text.IndexOf("]", start);
        return end > start ? _text.Substring(start, end - start) : null;
    }

    private void OnClick()
    {
        string url = GetUrl();
        if (url != null)
        {
            UrlTrigger.Linkfun(url);
        }
    }
}
