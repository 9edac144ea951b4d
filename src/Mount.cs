/*
 * Manages the mount of one controller. GetOnMount first dismounts any current mount, then creates
 * a new object holding a MountController under the player manager's mount parent when one exists,
 * spawns the mount for the owner and sets the owner's ready state to Mount. GetDownMount releases
 * the mount and resets the reference and id. Hide and Show toggle the mount model, and Show first
 * moves it to the owner's current position and yaw.
 */
using UnityEngine;

//坐骑：上下坐骑、隐藏显示坐骑模型
public class Mount
{
    private BaseController inst;
    public MountController mountInst;
    public int currentmountid;

    public Mount(BaseController es)
    {
        inst = es;
    }

    //已经骑着别的坐骑时需要先下来
    public bool NeedGetDownMount(int id)
    {
        // True whenever the ids differ, including when nothing is ridden (currentmountid 0) and id
        // is nonzero.
        return currentmountid != id;
    }

    public void GetOnMount(int id)
    {
        // The old mount is released before mountInst is overwritten, so it is not left behind in
        // the scene.
        if (mountInst != null)
        {
            GetDownMount();
        }
        currentmountid = id;

        GameObject go = new GameObject("mount_" + inst.IID);
        if (PlayerManager.Instance != null && PlayerManager.Instance.mountParent != null)
        {
            go.transform.parent = PlayerManager.Instance.mountParent.transform;
        }
        mountInst = go.AddComponent<MountController>();
        mountInst.SpawnMount(inst, id);
        inst.readyState = eReadyState.Mount;
    }

    public void GetDownMount()
    {
        if (mountInst != null)
        {
            // A mount whose components finished initializing leaves through OnLeave; otherwise it
            // is flagged as destroyed and its object is destroyed directly.
            if (mountInst.IsCompInitialed_get)
            {
                mountInst.OnLeave();
            }
            else
            {
                mountInst.isDestroy = true;
                Object.Destroy(mountInst.gameObject);
            }
        }
        // Both are reset even when no mount existed, so afterwards NeedGetDownMount(0) returns
        // false.
        mountInst = null;
        currentmountid = 0;
    }

    public void HideMount()
    {
        if (mountInst != null && mountInst.MainObject != null)
        {
            mountInst.MainObject.SetActive(false);
        }
    }

    public void ShowMount()
    {
        if (mountInst != null && mountInst.MainObject != null)
        {
            // The owner may have moved while the mount was hidden, so the mount is placed at the
            // owner's position and yaw before it reappears.
            mountInst.SetEntityPosition(inst.CacheTrans.position);
            mountInst.SetRotation(inst.CacheTrans.eulerAngles.y);
            mountInst.MainObject.SetActive(true);
        }
    }
}
