/*
 * Holds a serializable list of named Transform bind points, which
 * PartBindTransform.StartBindTransform reads instead of searching the model.
 */
using UnityEngine;
using System.Collections.Generic;

public class BodyBindTransform : MonoBehaviour
{
    public List<BodyBindTransformInfo> infos;
    public BodyBindTransform()
    {
        infos = new List<BodyBindTransformInfo>();
    }
}
[System.Serializable]
public class BodyBindTransformInfo
{
    public string name;
    public Transform bindtrans;
}
