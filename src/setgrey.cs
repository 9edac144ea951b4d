using UnityEngine;

public class setgrey : MonoBehaviour
{
    public UISprite a;
    public UISprite c;

    // Use this for initialization
    void Awake()
    {
        // Sprites are greyed once in Awake, before any Start runs. Unassigned ones are skipped.
        if (a != null)
        {
            a.SetGray(true);
        }
        if (c != null)
        {
            c.SetGray(true);
        }
    }

    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {

    }
}
