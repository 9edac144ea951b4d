/*
 * Single shared minimap state: the current map id and unit icons keyed by int id. Changing maps
 * destroys and forgets every icon; RemoveIcon does the same for one.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Mogo.Util
{
    //小地图：当前地图与地图上各单位的图标
    public class MiniMap
    {
        private static MiniMap _instance;

        public static MiniMap instance
        {
            get
            {
                // Created on first access.
                if (_instance == null)
                {
                    _instance = new MiniMap();
                }
                return _instance;
            }
        }

        public uint currentMapId;
        public Dictionary<int, GameObject> icons = new Dictionary<int, GameObject>();

        public void OnChangeMap(uint mapid)
        {
            currentMapId = mapid;
            foreach (GameObject icon in icons.Values)
            {
                // Entries whose object is already destroyed compare equal to null in Unity and are
                // skipped.
                if (icon != null)
                {
                    Object.Destroy(icon);
                }
            }
            // Cleared after the loop, since the dictionary can't change while it is being
            // enumerated.
            icons.Clear();
        }

        public void RemoveIcon(int iid)
        {
            GameObject icon;
            if (icons.TryGetValue(iid, out icon))
            {
                if (icon != null)
                {
                    Object.Destroy(icon);
                }
                // The key is removed even if its object was already destroyed.
                icons.Remove(iid);
            }
        }
    }
}
