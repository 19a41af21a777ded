/*
 * Persistent registry of live StateMachineComponents, filled by StateMachineGraph.Initialize and
 * used by the global trigger methods.
 */
using Brisanor.Extensions.Singleton;
using UnityEngine;
using System.Collections.Generic;

public class StateMachineManager : Singleton<StateMachineManager>
{
    public List<StateMachineComponent> allStateMachines = new List<StateMachineComponent>();
}
