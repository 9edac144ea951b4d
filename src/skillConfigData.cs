/*
 * Serializable class with no fields, so its instances carry no data.
 */
using System;
using UnityEngine;

[Serializable]
public class skillConfigData
{


}
