/*
 * MonoBehaviour whose Start and Update are empty, adding no behaviour.
 */
using UnityEngine;

public class EquipmentController : MonoBehaviour
{
    public EquipmentController()
    {
    }

    void Start()
    {
    }

    void Update()
    {
    }
}
