/*
 * A unit's state entries; the list is null until something assigns it.
 */
using System.Collections.Generic;

//角色身上的状态列表
public class StatesInfo
{
    public List<msg_state_par> state_par;
}
