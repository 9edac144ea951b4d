/*
 * On iOS, an update request just opens the given URL through Application.OpenURL, unless the XLua
 * delegate is set and handles the call instead.
 */
using UnityEngine;

public class PlatformUpdate_Iphone : IPlatformUpdate
{
	private static XLua.__Gen_Hotfix_Delegate0 _c__Hitfix0_ctor = null;

	private static XLua.__Gen_Hotfix_Delegate3 __Hitfix0_DoPlatformUpdate = null;

	public PlatformUpdate_Iphone()
	{
		if (_c__Hitfix0_ctor != null)
		{
			_c__Hitfix0_ctor(this);
		}
	}

	void IPlatformUpdate.DoPlatformUpdate(string downLoadURL)
    {
        if (__Hitfix0_DoPlatformUpdate != null)
        {
            __Hitfix0_DoPlatformUpdate(this, downLoadURL);
            return;
        }
        Application.OpenURL(downLoadURL);
    }
}
