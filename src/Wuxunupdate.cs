/*
 * Measures the row list at start as the number of active rows times 36.
 */
using UnityEngine;

public class Wuxunupdate : MonoBehaviour {
    public GameObject list;
    public GameObject upline;
    public GameObject downline;
    public Transform rowlist;
    private float height;
    public UIScrollView _list;

	// Use this for initialization
	void Start ()
	{
	    int row = 0;
        for (int i = 0; i < rowlist.childCount; i++)
        {
            if (rowlist.GetChild(i).gameObject.activeSelf)
            {
                row++;
            }
        }
        // For example, 5 active rows give a height of 180.
        height = row*36;
	}
	

}
