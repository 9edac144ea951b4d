/*
 * Runs timed shader effects on a monster controller. Each call first records the effect state on
 * the controller, then starts a coroutine on it that waits a fixed time and runs a completion
 * action. A fade records its effect type and lasts FADE_TIME seconds. A hit flash sets a marker to
 * 1 and puts it back to -1 after HIT_TIME seconds.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Mogo.Util
{
    //怪物的淡入淡出、受击闪白
    public static class ShaderEfectManagerN
    {
        //淡入淡出与闪白的时长(秒)
        public const float FADE_TIME = 0.5f;
        public const float HIT_TIME = 0.1f;

        public static void PlayMonsterFadeShaderEffect(BaseController bc, eShaderEffectType type, Action done = null)
        {
            if (bc == null)
            {
                return;
            }
            bc.lastShaderEffType = type;
            // An inactive object cannot run coroutines, so when hidden the completion action runs
            // at once instead of after the delay.
            if (bc.gameObject.activeInHierarchy)
            {
                bc.StartCoroutine(play(bc, FADE_TIME, done));
            }
            else if (done != null)
            {
                done();
            }
        }

        public static void PlayMonsterHitEffect(BaseController bc)
        {
            if (bc == null || !bc.gameObject.activeInHierarchy)
            {
                return;
            }
            bc.lastEffectShaderType = 1;
            bc.StartCoroutine(play(bc, HIT_TIME, () => { bc.lastEffectShaderType = -1; }));
        }

        private static IEnumerator play(BaseController bc, float time, Action done)
        {
            yield return new WaitForSeconds(time);
            if (done != null)
            {
                done();
            }
        }
    }
}
