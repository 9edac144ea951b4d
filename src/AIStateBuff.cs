/*
 * Stores its parameters; its per-frame process does nothing.
 */
using UnityEngine;
using Cross;

public class AIStateBuff:AIStateBase
{
    float _last_time;
    
    public AIStateBuff(Variant par)
	{
		_par = par;
	}
    
    public override void process()
    {

       
    }
}
