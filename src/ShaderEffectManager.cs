/*
 * Tags a controller with PLAYER_HIT and starts a coroutine on it that clears the tag after the
 * given time. The tag is cleared only if it is still PLAYER_HIT, so a different effect set in the
 * meantime is kept.
 */
using System.Collections;
using UnityEngine;

//主角受击时的闪红效果
public static class ShaderEffectManager
{
    public const int PLAYER_HIT = 2;

    public static void PlayerHitEffect(BaseController bc, float time)
    {
        // Unity cannot start a coroutine on an inactive object, so inactive or null controllers
        // are skipped.
        if (bc == null || !bc.gameObject.activeInHierarchy)
        {
            return;
        }
        bc.lastEffectShaderType = PLAYER_HIT;
        bc.StartCoroutine(end(bc, time));
    }

    private static IEnumerator end(BaseController bc, float time)
    {
        yield return new WaitForSeconds(time);
        if (bc.lastEffectShaderType == PLAYER_HIT)
        {
            bc.lastEffectShaderType = -1;
        }
    }
}
