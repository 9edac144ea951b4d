/*
 * Animates a blink by switching the material's main texture offset to the closed frame for 0.1
 * seconds. It does this at randomized intervals, then switches back to open.
 */
using UnityEngine;

public class Blink : MonoBehaviour
{
    public Material mat;

    private float timer;
    public float tick = 1f;
    private bool eyeopenstate = true;
    private Vector2 openoffset = Vector2.zero;
    private Vector2 closeoffset = new Vector2(0.25f, 0);

    void OnEnable()
    {
        // The first blink waits tick plus up to 1 extra second. Later ones in Update wait tick
        // plus up to 2, e.g. tick 1 and Random.value 0.5 give 2 seconds.
        timer = Time.time + tick + Random.value;

        mat.SetTextureOffset("_MainTex", openoffset);
        eyeopenstate = true;
    }


    void Update()
    {
        if (timer < Time.time)
        {
            timer = Time.time + tick + 2 * Random.value;

            BlinkBlink();
        }
    }

    void BlinkBlink()
    {
        if (eyeopenstate)
        {
            // Clears any pending reopen so only one OpenEye call is ever queued.
            CancelInvoke("OpenEye");

            mat.SetTextureOffset("_MainTex", closeoffset);
            eyeopenstate = false;
            Invoke("OpenEye", 0.1f);
        }

    }

    void OpenEye()
    {
        if ( !eyeopenstate)
        {
            mat.SetTextureOffset("_MainTex", openoffset);
            eyeopenstate = true;
        }
    }


    void OnDisable()
    {
        CancelInvoke("OpenEye");
    }
}
