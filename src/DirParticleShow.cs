/*
 * Lazily created singleton that keeps one direction marker under the player's model. Show builds
 * the marker the first time it is needed, turns it toward dir and activates it. Hide deactivates
 * it. DestroyDir destroys it and clears the reference, so the next Show builds a new one.
 */
using UnityEngine;

//主角移动时脚下的方向特效
public class DirParticleShow
{
    private static DirParticleShow _instance;

    public static DirParticleShow Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new DirParticleShow();
            }
            return _instance;
        }
    }

    public GameObject dirObj;

    public void Show(Vector3 dir)
    {
        if (dirObj == null)
        {
            // With no player model yet, Show does nothing; a later call tries again.
            if (PlayController.Instance == null || PlayController.Instance.CoreModel == null)
            {
                return;
            }
            dirObj = new GameObject("dir_particle");
            dirObj.transform.parent = PlayController.Instance.CoreModel.transform;
            dirObj.transform.localPosition = Vector3.zero;
        }
        // A zero vector keeps the previous facing, because LookAt needs a target distinct from the
        // marker's own position.
        if (dir != Vector3.zero)
        {
            dirObj.transform.LookAt(dirObj.transform.position + dir);
        }
        if (!dirObj.activeSelf)
        {
            dirObj.SetActive(true);
        }
    }

    public void Hide()
    {
        if (dirObj != null && dirObj.activeSelf)
        {
            dirObj.SetActive(false);
        }
    }

    public void DestroyDir()
    {
        if (dirObj != null)
        {
            Object.Destroy(dirObj);
        }
        dirObj = null;
    }
}
