/*
 * Pairs a state id with a particle GameObject and two name strings; construction passes the
 * instance to an optional static delegate.
 */
using UnityEngine;
using XLua;

public class StateParticle
{
	private static XLua.__Gen_Hotfix_Delegate0 _c__Hitfix0_ctor;

public StateParticle() {
 if (_c__Hitfix0_ctor != null)
 {
 _c__Hitfix0_ctor.Invoke(this);
 }

}
	public int state_id;

	public GameObject particle;

	public string effName;

	public string parentname;
}
