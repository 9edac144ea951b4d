/*
 * Picks the platform update handler by name: exactly "Android" or "IOS" selects the Android or
 * iPhone implementation, any other name yields null, and an XLua delegate can replace the choice.
 */
using System;
using UnityEngine;

    public class PlatformFactory {

        public PlatformFactory()

        {

          if (_c__Hitfix0_ctor != null) 

          {

            _c__Hitfix0_ctor(this);

          }

        }

    #region hotfix stuffs

        private static XLua.__Gen_Hotfix_Delegate0 _c__Hitfix0_ctor = null;
        private static XLua.__Gen_Hotfix_Delegate305 __Hitfix0_CreatePlatfrom = null;

        public static IPlatformUpdate CreatePlatfrom(string platfrom)

        {

          if (__Hitfix0_CreatePlatfrom != null)

          {

            return __Hitfix0_CreatePlatfrom(platfrom);

          }
          IPlatformUpdate iPlatformUpdate = null;

          // The comparison is ordinal and case-sensitive, and since Equals is called on the
          // argument, a null platfrom throws.
          if(platfrom.Equals("Android"))

          {

            iPlatformUpdate = new PlatformUpdate_Android();

          }

          else if(platfrom.Equals("IOS"))

          {

            iPlatformUpdate = new PlatformUpdate_Iphone();

          }

          return iPlatformUpdate;

        }

    #endregion

    }
