/*
 * Holds one tip object, its tip component, a state name and a free flag that starts true.
 */
using UnityEngine;

public class SkillTip 
{
    public bool isFree = true;

    public GameObject tipgo;

    public UISkillUseSingleTip singletip;

    public string statename;

}
