/*
 * Adds up frame time from each enable and destroys the GameObject once the total reaches delayTime
 * seconds. Re-enabling the object starts the count again.
 */
using UnityEngine;

//延迟一段时间后销毁所在物体
public class DelayDestroy : MonoBehaviour
{
    public float delayTime = 1f;
    private float elapsed;

    void OnEnable()
    {
        elapsed = 0f;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed >= delayTime)
        {
            Destroy(gameObject);
        }
    }
}
