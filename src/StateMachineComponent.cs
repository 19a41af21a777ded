/*
 * Hosts a StateMachineGraph in the scene. Awake has the asset clone itself and bind to this
 * component, Update ticks the clone every frame, and the trigger methods set or clear named
 * triggers on this machine or on every registered machine.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using XNode;
using Brisanor.Extensions.Singleton;


public class StateMachineComponent : MonoBehaviour
{
    /// <summary>
    /// Candidate components for reflection; graph.Initialize matches them to graph entries by type
    /// name.
    /// </summary>
    public List<MonoBehaviour> components;

    public StateMachineGraph graph;

    void Awake()
    {
        graph.Initialize(this);
    }

    void Update()
    {
        graph.Update();
    }

    /// <summary>
    /// The trigger stays true until a trigger condition consumes it or ResetTrigger clears it.
    /// </summary>
    public void SetTrigger(string name)
    {
        graph.triggers.Find(x => x.name == name).value = true;
    }

    public void ResetTrigger(string name)
    {
        graph.triggers.Find(x => x.name == name).value = false;
    }

    /// <summary>
    /// Walks every machine registered with StateMachineManager; machines without a trigger of that
    /// name are skipped.
    /// </summary>
    public void SetGlobalTrigger(string name)
    {
        for (int i = StateMachineManager.Instance.allStateMachines.Count, j = 0; j < i; j++)
        {
            StateMachineTrigger currentTrigger;
            if ((currentTrigger = StateMachineManager.Instance.allStateMachines[j].graph.triggers.Find(x => x.name == name)) != null)
            {
                currentTrigger.value = true;
            }
        }
    }

    public void ResetGlobalTrigger(string name)
    {
        for (int i = StateMachineManager.Instance.allStateMachines.Count, j = 0; j < i; j++)
        {
            StateMachineTrigger currentTrigger;
            if ((currentTrigger = StateMachineManager.Instance.allStateMachines[j].graph.triggers.Find(x => x.name == name)) != null)
            {
               currentTrigger.value = false;
            }
        }
    }

    public void OnDestroy()
    {
        // Takes this machine out of the registry that the global trigger methods walk.
        StateMachineManager.Instance.allStateMachines.Remove(this);
    }
}
