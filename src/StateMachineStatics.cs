/*
 * Shared string constants. portID is joined with a transition index to name output ports, so
 * transition 2 reads port "output_2". trigger, field, property, method and boolean are substrings
 * that ConditionState looks for in display names.
 */
using UnityEngine;

public static class StateMachineStatics
{
    [HideInInspector]
    public static string portID = "output_";

    [HideInInspector]
    public static string get = "get_";

    [HideInInspector]
    public static string set = "set_";

    [HideInInspector]
    public static string _this = "This";

    [HideInInspector]
    public static string field = "Field";

    [HideInInspector]
    public static string trigger = "Trigger";

    [HideInInspector]
    public static string property = "Property";

    [HideInInspector]
    public static string method = "Method";

    [HideInInspector]
    public static string boolean = "Boolean";
}
