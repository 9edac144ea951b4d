/*
 * Floats a short message upward. Show sets the text, resets the label and stores a duration;
 * UpdateState, called per frame, reveals the panel while the label is below 400, moves it up by
 * 0.4 × the remaining time, and counts down by frame time until it hides.
 */
using UnityEngine;
using XLua;

[Hotfix]
public class ToolQuickTip : MonoBehaviour {

    public UILabel lab;
    private float statetime;

    public void Hide()
    {
        base.gameObject.SetActive(false);
    }

    public void Show(string msg, float time)
    {
        this.lab.text = msg;
        this.lab.transform.localPosition = new Vector3(0f, 0f, 0f);
        this.statetime = time;
    }

    public void UpdateState()
    {
        if (this.statetime > 0f)
        {
            if (!base.gameObject.activeSelf && (this.lab.transform.localPosition.y < 400f))
            {
                base.gameObject.SetActive(true);
            }
            this.lab.transform.localPosition += new Vector3(0f, 0.4f * this.statetime, 0f);
            this.statetime -= Time.deltaTime;
        }
        else
        {
            this.Hide();
        }
    }
}
