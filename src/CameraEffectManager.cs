/*
 * A lazily created singleton that survives scene loads and runs camera effects through coroutines.
 * MapChangeCameraEff raises a flag that is cleared one frame later. The nested BossCamera is
 * created in Awake. It points the free-look camera at the boss found by mid and turns on that
 * boss's show-born effect. After a delay it switches the effect off and returns the camera to the
 * player.
 */
using System.Collections;
using UnityEngine;

//摄像机特效：锁定boss出场镜头、换地图时的镜头效果
public class CameraEffectManager : MonoBehaviour
{
    private static CameraEffectManager _instance;

    public static CameraEffectManager Instance
    {
        get
        {
            // When no instance exists, a new persistent GameObject is created. AddComponent runs
            // Awake, which sets _instance and SubCamera, before the assignment here.
            if (_instance == null)
            {
                GameObject go = new GameObject("CameraEffectManager");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<CameraEffectManager>();
            }
            return _instance;
        }
    }

    public BossCamera SubCamera;
    public bool isMapChangeEff;

    void Awake()
    {
        _instance = this;
        SubCamera = new BossCamera(this);
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    //换地图时的镜头效果，下一帧恢复
    public void MapChangeCameraEff()
    {
        isMapChangeEff = true;
        StartCoroutine(endMapChangeEff());
    }

    private IEnumerator endMapChangeEff()
    {
        yield return null;
        isMapChangeEff = false;
    }

    //把镜头转向boss一段时间，然后回到主角
    public class BossCamera
    {
        private CameraEffectManager mgr;
        public uint showingMid;

        public BossCamera(CameraEffectManager m)
        {
            mgr = m;
        }

        //param：锁定的毫秒数
        public void LockBoss(uint mid, int param)
        {
            // Milliseconds become seconds, so a param of 2500 keeps the camera on the boss for 2.5
            // seconds.
            show(mid, param / 1000f);
        }

        public void BossShowCamera(uint mid, float time)
        {
            show(mid, time);
        }

        private void show(uint mid, float time)
        {
            if (FreeLookCam.Instance == null || MonsterManager.Instance == null)
            {
                return;
            }
            BaseController boss = MonsterManager.Instance.GetMonsterByMid(mid);
            if (boss == null || boss.CacheTrans == null)
            {
                return;
            }
            showingMid = mid;
            boss.BossShowBornEffect(true);
            FreeLookCam.Instance.ChangeTarget(boss.CacheTrans);
            // The coroutine runs on the manager because BossCamera is not a MonoBehaviour and
            // cannot start one itself.
            mgr.StartCoroutine(back(boss, time));
        }

        private IEnumerator back(BaseController boss, float time)
        {
            yield return new WaitForSeconds(time);
            showingMid = 0;
            if (boss != null && boss.CoreModel != null)
            {
                boss.BossShowBornEffect(false);
            }
            if (FreeLookCam.Instance != null && PlayController.Instance != null)
            {
                FreeLookCam.Instance.ChangeTarget(PlayController.Instance.CacheTrans);
            }
        }
    }
}
