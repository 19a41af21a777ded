/*
 * Named boolean flag; the copy constructor gives each machine instance its own trigger objects,
 * which conditions read and clear.
 */
using UnityEngine;
using System;

[Serializable]
public class StateMachineTrigger
{
    public string name;
    public bool value;

    public StateMachineTrigger(StateMachineTrigger trigger)
    {
        name = trigger.name;
        value = trigger.value;
    }
    public StateMachineTrigger(string _name, bool _value)
    {
        name = _name;
        value = _value;
    }
}
