/*
 * A state-machine graph asset that runs as a per-owner copy. Initialize clones the asset, its
 * nodes and its triggers for each StateMachineComponent and repoints node connections to the
 * copies. Update is the tick: it checks per-frame transitions on currentState, then, when no phase
 * coroutine is running, starts the Enter, Update or Exit coroutine on the owning component.
 * StateExit runs a transition's exit actions and moves to the target node, or stops in Done. The
 * node coroutines share state, running, currentState and transitionState.
 */
using UnityEngine;
using XNode;
using Brisanor.Extensions.Singleton;
using System.Collections;
using System.Collections.Generic;

[System.Serializable, CreateAssetMenu(fileName = "StateMachine", menuName = "State Machine")]
public class StateMachineGraph : NodeGraph
{
    /// <summary>
    /// Only outside play mode; if several nodes are flagged startNode, the last one in the list
    /// wins.
    /// </summary>
    public void OnEnable()
    {
        foreach (var item in nodes)
        {
            if (item.startNode && !Application.isPlaying)
            {
                currentState = item;
            }
        }
    }

    /// <summary>
    /// Runs on the asset (this), while every change is written to the clone assigned on the first
    /// line, so runtime state never lands on the asset. Each allComponents entry adds one
    /// allMonoBehaviour item, a null for a missing component, so both lists have equal length.
    /// </summary>
    public void Initialize(StateMachineComponent stateMachineComponent)
    {
        // Instance the State Machine in component set
        stateMachineComponent.graph = Instantiate(stateMachineComponent.graph);

        StateMachineManager.Instance.allStateMachines.Add(stateMachineComponent);

        stateMachineComponent.graph.mono = stateMachineComponent;

        foreach (var item in stateMachineComponent.graph.allComponents)
        {
            MonoBehaviour mono = null;
            if (mono = stateMachineComponent.components.Find(x => x.GetType().Name == item.name))
            {
                stateMachineComponent.graph.allMonoBehaviour.Add(mono);
            }
            else {
                stateMachineComponent.graph.allMonoBehaviour.Add(null);
                Debug.LogWarning("Component Not Found => " + item.name);
            }
        }

        // Fresh StateMachineTrigger objects are built from each entry, so trigger values set on
        // this machine belong to its own objects.
        var tempTriggers = stateMachineComponent.graph.triggers;
        stateMachineComponent.graph.triggers = new List<StateMachineTrigger>();
        foreach (var item in tempTriggers)
        {
            stateMachineComponent.graph.triggers.Add(new StateMachineTrigger(item));
        }

        // Nodes must be copied before the start node is looked up, so currentState refers to a
        // copy.
        stateMachineComponent.graph.InitializeNodes(stateMachineComponent);

        stateMachineComponent.graph.currentState = stateMachineComponent.graph.nodes.Find(x => x.startNode);

        // nodes is the asset's list and the clone's list holds copies at the same indexes. A
        // connection pointing at asset node 2 is therefore replaced with the copy at index 2.
        for (int k = nodes.Count, i = 0; i < k; i++)
        {
            for (int j = stateMachineComponent.graph.nodes[i].ports.values.Count, l = 0; l < j; l++)
            {
                for (int n = stateMachineComponent.graph.nodes[i].ports.values[l].connections.Count, m = 0; m < n; m++)
                {
                    for (int o = 0; o < k; o++)
                    {
                        if (stateMachineComponent.graph.nodes[i].ports.values[l].connections[m].node.Equals(nodes[o]))
                        {
                            stateMachineComponent.graph.nodes[i].ports.values[l].connections[m].node = stateMachineComponent.graph.nodes[o];
                        }
                    }
                }
            }
        }

        stateMachineComponent.graph.Start();
    }

    public override void Start()
    {
        Update();
    }

    /// <summary>
    /// Per-frame transitions are skipped during Exit, so a running exit is not cut short by another
    /// transition.
    /// </summary>
    public override void Update()
    {
        if (state != StateTypes.Exit)
        {
            currentState.UpdateCheck();
        }

        if (!running)
        {
            switch (state)
            {
                case StateTypes.Enter:
                    // With no enter actions the node moves straight to Update without starting
                    // StateEnter, so its OnStart and OnFinish enter checks do not run.
                    if (currentState.enterState.states.Count == 0)
                    {
                        state = StateTypes.Update;
                        running = false;
                    }
                    else {
                        mono.StartCoroutine(currentState.StateEnter());
                    }
                    break;
                case StateTypes.Update:
                    if (currentState.updateState.states.Count == 0)
                    {
                        running = false;
                    }
                    else
                    {
                        mono.StartCoroutine(currentState.StateUpdate());
                    }
                    break;
                case StateTypes.Exit:
                    mono.StartCoroutine(StateExit(transitionState));
                    break;
                // Done stops the machine; nothing further is started.
                case StateTypes.Done:
                    return;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Runs on StateMachineManager, so the StopAllCoroutines call on the host in StateExit does not
    /// cancel these exit actions.
    /// </summary>
    public IEnumerator ExecuteStateExit(Node.StateChange stateChange)
    {
        for (int i = 0; i < stateChange.exitState.states.Count; i++)
        {
            yield return stateChange.exitState.states[i].method.Invoke(stateChange.exitState.states[i].component, null);
        }
    }

    /// <summary>
    /// Instant exits stop every coroutine on the host, including running enter or update actions.
    /// Their exit actions run alongside on the manager, and the switch happens in the same call.
    /// Otherwise running is held true while each exit action is awaited, then the switch follows. A
    /// null targetNode ends in Done.
    /// </summary>
    public IEnumerator StateExit(Node.StateChange stateChange)
    {
        if (stateChange.exitTypes == ExitTypes.Instant)
        {
            mono.StopAllCoroutines();
            StateMachineManager.Instance.StartCoroutine(ExecuteStateExit(stateChange));

            running = false;
            state = StateTypes.Enter;

            if (stateChange.targetNode)
            {
                currentState = stateChange.targetNode;
            }
            else
            {
                state = StateTypes.Done;
            }
        }
        else {
            running = true;

            for (int i = 0; i < stateChange.exitState.states.Count; i++)
            {
                yield return stateChange.exitState.states[i].method.Invoke(stateChange.exitState.states[i].component, null);
            }

            if (stateChange.targetNode)
            {
                currentState = stateChange.targetNode;
                state = StateTypes.Enter;
            }
            else
            {
                state = StateTypes.Done;
            }

            running = false;
        }
    }

    /// <summary>
    /// Copies each asset node into the clone's list at the same index and points its graph field
    /// and ports at the clone. Initialize is called only after every copy exists.
    /// </summary>
    public void InitializeNodes(StateMachineComponent stateMachineComponent)
    {
        int j = nodes.Count;
        for (int i = 0; i < j; i++)
        {
            stateMachineComponent.graph.nodes[i] = Instantiate(nodes[i]);
            stateMachineComponent.graph.nodes[i].graph = stateMachineComponent.graph;

            for (int k = nodes[i].ports.values.Count, l = 0; l < k; l++)
            {
                if (nodes[i].ports.values.Exists(x => x.node.Equals(nodes[i])))
                {
                    stateMachineComponent.graph.nodes[i].ports.values[l].node = stateMachineComponent.graph.nodes[i];
                }
            }
        }

        for (int i = 0; i < j; i++)
        {
            stateMachineComponent.graph.nodes[i].Initialize();
        }
    }
}
