/*
 * On leaving its animator state, calls OnJshowComplate2 on CharacterBuilder.instance when one
 * exists.
 */
using UnityEngine;

public class CharCreateJshowBehavior : StateMachineBehaviour
{
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (null != CharacterBuilder.instance)
        {
            CharacterBuilder.instance.OnJshowComplate2();
        }  
    }
}
