/*
 * Makes a skinned mesh blink by swapping its material's main texture to closeTexture for 0.1 s at
 * random intervals. Start arms the first timer, Update calls BlinkBlink when it expires, and
 * BlinkBlink schedules OpenEye to restore openTexture.
 */
using UnityEngine;

public class BlinkWithTexture : MonoBehaviour {
	public Material mat;
	public Texture openTexture;
	public Texture closeTexture;
	private float timer = 0f;
	public float tick = 1f;

	bool eyeopenstate = true;
    Vector2 openoffset = Vector2.zero;
    Vector2 closeoffset = new Vector2(0.25f, 0);

    void Start()
    {
		timer = Time.time + tick + Random.value;
		mat=gameObject.GetComponent<SkinnedMeshRenderer> ().material;
		mat.mainTexture = openTexture;
		eyeopenstate = true;
    }

	void Update()
	{
		if(timer < Time.time)
		{
			// The next blink comes tick plus 0 to 2 s later, so with tick 1 it is 1 to 3 s away.
			timer = Time.time + tick + 2f*Random.value;
			BlinkBlink();
		}
	}

	void BlinkBlink()
	{
		if(eyeopenstate)
		{
			CancelInvoke("OpenEye");
			mat.mainTexture = closeTexture;
            eyeopenstate = false;
			Invoke("OpenEye",0.1f);
		}
	}

	void OpenEye()
	{
		if(!eyeopenstate)
		{
            mat.mainTexture = openTexture;
            eyeopenstate = true;
		
		}
	}

	void OnDisable()
	{
		CancelInvoke("OpenEye");
	}

}
