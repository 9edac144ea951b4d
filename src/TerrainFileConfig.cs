/*
 * Component holding one inspector flag, extraFile, and no logic.
 */
using UnityEngine;

public class TerrainFileConfig : MonoBehaviour
{
    public bool extraFile;
}
