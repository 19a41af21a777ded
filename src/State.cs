/*
 * One reflective action: objectData's name identifies the component type and lockedMethodName the
 * method. StateMachineNode.InitializeState fills the hidden component and method at runtime.
 */
using UnityEngine;
using System.Reflection;

[System.Serializable]
public class State
{
    [SerializeField]
    public Object objectData;

    [SerializeField]
    public string lockedObjectName;
    [SerializeField]
    public string lockedMethodName;

    [SerializeField]
    public int componentIndex;
    [SerializeField]
    public int methodIndex;

    [HideInInspector]
    public Component component;
    
    [HideInInspector]
    public MethodInfo method;

    [SerializeField]
    public bool show;
}
