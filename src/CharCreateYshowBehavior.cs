/*
 * On animator state exit, passes the animated GameObject to
 * CharacterBuilder.instance.onMovecomplete, if present.
 */
using UnityEngine;

public class CharCreateYshowBehavior : StateMachineBehaviour
{
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (null != CharacterBuilder.instance)
        {
            CharacterBuilder.instance.onMovecomplete(animator.gameObject);
        }  
    }
}
