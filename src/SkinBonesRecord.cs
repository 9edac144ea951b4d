/*
 * Component that stores a list of bone names on a GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkinBonesRecord : MonoBehaviour
{
    public List<string> BoneNames = new List<string>();
}
