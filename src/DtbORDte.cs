/*
 * Holds a time as hours, minutes and seconds, each starting at zero.
 */
using UnityEngine;

//活动大厅派发出来的时间
public class DtbORDte  {

    public int h = 0;

    public int min = 0;

    public int s = 0;

}
