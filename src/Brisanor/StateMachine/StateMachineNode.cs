/*
 * Runs one state-machine node by resolving its actions and conditions through reflection and
 * playing them as coroutines. Initialize binds each State in enterState, updateState and every
 * transition's exitState to a component in graph.allMonoBehaviour, and binds each condition to a
 * trigger, field, property or method. StateEnter and StateUpdate call the bound methods in order
 * and check transitions before and after. UpdateCheck checks per-frame transitions. A firing
 * transition calls ChangeState with the first node connected to output port "output_" plus its
 * index, then graph.Update at once. The node and graph share graph.state, graph.running and
 * graph.currentState.
 */
using UnityEngine;
using XNode;
using System.Collections;
using System.Collections.Generic;
using Brisanor.Extensions.Singleton;
using System;

namespace Brisanor.StateMachine
{
    [System.Serializable]
    public class StateMachineNode : Node
    {
        /// <summary>
        /// Needs graph.allMonoBehaviour and graph.triggers filled first, which
        /// StateMachineGraph.Initialize does before calling InitializeNodes. Condition binding
        /// reads and writes only conditionA.
        /// </summary>
        public override void Initialize()
        {
            InitializeState(enterState);

            InitializeState(updateState);

            foreach (var item in stateChange)
            {
                InitializeState(item.exitState);

                foreach (var condition in item.condition)
                {
                    if (condition.conditionA.boolType == BoolTypes.Trigger)
                    {
                        // Looks the trigger up by name in this machine's own trigger list; when no
                        // name matches, Find leaves it null.
                        condition.conditionA.trigger = graph.triggers.Find(x => x.name == condition.conditionA.conditionName);
                    }
                    else {
                        // Components are matched on the short runtime type name, with no
                        // namespace, and the first match wins; null slots for components missing
                        // at setup are skipped.
                        condition.conditionA.component = graph.allMonoBehaviour.Find(x => x != null && x.GetType().Name == condition.conditionA.conditionComponentName);

                        switch (condition.conditionA.boolType)
                        {
                            case BoolTypes.Field:
                                if (condition.conditionA.component)
                                {
                                    // A name-only GetField, GetProperty or GetMethod lookup finds
                                    // public members only, and leaves the info null when nothing
                                    // matches.
                                    condition.conditionA.fieldInfo = condition.conditionA.component.GetType().GetField(condition.conditionA.conditionName);
                                }
                                else
                                {
                                    Debug.LogWarning("Field => " + condition.conditionA.component + " Not Found.");
                                }
                                break;
                            case BoolTypes.Property:
                                if (condition.conditionA.component)
                                {
                                    condition.conditionA.propertyInfo = condition.conditionA.component.GetType().GetProperty(condition.conditionA.conditionName);
                                }
                                else
                                {
                                    Debug.LogWarning("Property => " + condition.conditionA.component + " Not Found.");
                                }
                                break;
                            case BoolTypes.Method:
                                if (condition.conditionA.component)
                                {
                                    condition.conditionA.methodInfo = condition.conditionA.component.GetType().GetMethod(condition.conditionA.conditionName);
                                }
                                else
                                {
                                    Debug.LogWarning("Method => " + condition.conditionA.component + " Not Found.");
                                }
                                break;
                            // Other condition types, such as This, bind no member.
                            default:
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// objectData.name, the name of the object picked in the editor, must equal a component's
        /// type name; the method is then found by lockedMethodName. If no component matches,
        /// component and method stay unbound.
        /// </summary>
        public void InitializeState(NodeState state)
        {
            foreach (var item in state.states)
            {
                item.component = graph.allMonoBehaviour.Find(x => x != null && x.GetType().Name == item.objectData.name);

                if (item.component)
                {
                    item.method = item.component.GetType().GetMethod(item.lockedMethodName);
                }
                else
                {
                    Debug.LogWarning("Method => " + item.lockedMethodName + " Not Found.");
                }
            }
        }

        /// <summary>
        /// graph.Update starts this coroutine only while running is false. Setting running blocks a
        /// second start until this pass ends, and clearing transitionState drops any earlier
        /// transition. Each invoked method's return value is yielded: an IEnumerator runs nested
        /// until it finishes, while a void method yields null and waits one frame.
        /// </summary>
        public override IEnumerator StateEnter()
        {
            graph.running = true;
            graph.state = StateTypes.Enter;
            graph.transitionState = null;

            StateCheck(StateTypes.Enter, CheckTypes.OnStart);

            // An OnStart transition that fires has moved graph.state away from Enter, so the enter
            // actions are skipped.
            if(graph.state == StateTypes.Enter)
            {
                for (int i = 0; i < enterState.states.Count; i++)
                {
                    yield return enterState.states[i].method.Invoke(enterState.states[i].component, null);
                }
            }

            StateCheck(StateTypes.Enter, CheckTypes.OnFinish);

            // Only when no transition fired does the node move to the Update phase and clear
            // running, so the next graph.Update starts StateUpdate.
            if (graph.state == StateTypes.Enter)
            {
                graph.state = StateTypes.Update;

                graph.running = false;
            }
        }

        /// <summary>
        /// Calling graph.Update at the end starts the next StateUpdate pass at once, so update
        /// actions repeat for as long as the node stays current. Each pass waits at least one frame
        /// per action, because every invoke is yielded.
        /// </summary>
        public override IEnumerator StateUpdate()
        {
            graph.running = true;
            graph.state = StateTypes.Update;

            StateCheck(StateTypes.Update, CheckTypes.OnStart);

            if (graph.state == StateTypes.Update)
            {
                for (int i = 0; i < updateState.states.Count; i++)
                {
                    yield return updateState.states[i].method.Invoke(updateState.states[i].component, null);
                }
            }

            StateCheck(StateTypes.Update, CheckTypes.OnFinish);
            
            if (graph.state == StateTypes.Update)
            {
                graph.running = false;
                graph.Update();
            }
        }

        /// <summary>
        /// graph.Update calls this on currentState each frame except during Exit, so
        /// graph.currentState and this node are the same object. Transitions are tried in list
        /// order, and the first that fires ends the call.
        /// </summary>
        public override void UpdateCheck()
        {
            for (int i = graph.currentState.stateChange.Count, j = 0; j < i; j++)
            {
                if (graph.currentState.stateChange[j].checkTypes == CheckTypes.OnUpdate)
                {
                    var conditionCount = graph.currentState.stateChange[j].condition.Count;

                    // A transition with no conditions fires as soon as its port has a connection.
                    // An unconnected one falls through: in allTrue mode it passes with zero
                    // conditions and returns, which blocks later transitions, and in any-mode it
                    // is skipped.
                    if (conditionCount == 0)
                    {
                        var port = GetOutputPort(StateMachineStatics.portID + j);

                        if (port.connections.Count != 0)
                        {
                            ChangeState(stateChange[j], port.connections[0].node);
                            graph.Update();
                            return;
                        }
                    }

                    var allPassed = true;
                    // Once a condition fails, the later ones are not evaluated, and that matters
                    // because evaluating a trigger condition clears it. With [false field, set
                    // trigger] the trigger stays set. With [set trigger, false field] the trigger
                    // is consumed and no transition fires.
                    if (graph.currentState.stateChange[j].allTrue)
                    {
                        for (int k = 0; k < conditionCount; k++)
                        {
                            if (allPassed)
                            {
                                allPassed = graph.currentState.stateChange[j].condition[k].EvaluateCondition;
                            }
                        }

                        if (allPassed)
                        {
                            var port = GetOutputPort(StateMachineStatics.portID + j);

                            if (port.connections.Count != 0)
                            {
                                ChangeState(stateChange[j], port.connections[0].node);
                                graph.Update();
                            }

                            // Returns even when the port has no connection, so a passed transition
                            // that leads nowhere still stops later transitions from being checked.
                            return;
                        }
                    }
                    else
                    {
                        // Any-mode fires on the first true condition; later conditions are not
                        // evaluated.
                        for (int k = 0; k < conditionCount; k++)
                        {
                            if (graph.currentState.stateChange[j].condition[k].EvaluateCondition)
                            {
                                var port = GetOutputPort(StateMachineStatics.portID + j);

                                if (port.connections.Count != 0)
                                {
                                    ChangeState(stateChange[j], port.connections[0].node);
                                    graph.Update();
                                }

                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same rules as UpdateCheck, applied only to transitions whose checkTypes equals checkType
        /// (OnStart or OnFinish). It stops as soon as graph.state differs from stateCheck, so
        /// nothing more is evaluated once the phase has changed.
        /// </summary>
        public override void StateCheck(StateTypes stateCheck, CheckTypes checkType)
        {
            for (int i = stateChange.Count, j = 0; j < i; j++)
            {
                if (checkType == stateChange[j].checkTypes)
                {
                    // The condition count is read from graph.currentState, while other reads use
                    // this node's stateChange; the two agree because only the current node runs
                    // these coroutines.
                    var conditionCount = graph.currentState.stateChange[j].condition.Count;

                    if (conditionCount == 0)
                    {
                        if (graph.state != stateCheck)
                        {
                            return;
                        }

                        var port = GetOutputPort(StateMachineStatics.portID + j);

                        if (port.connections.Count != 0)
                        {
                            ChangeState(stateChange[j], port.connections[0].node);
                            graph.Update();
                            return;
                        }
                    }

                    var allPassed = true;
                    if (stateChange[j].allTrue)
                    {
                        for (int k = 0; k < conditionCount; k++)
                        {
                            if (graph.state != stateCheck)
                            {
                                return;
                            }

                            if (allPassed)
                            {
                                allPassed = stateChange[j].condition[k].EvaluateCondition;
                            }
                        }

                        if (allPassed)
                        {
                            var port = GetOutputPort(StateMachineStatics.portID + j);

                            if (port.connections.Count != 0)
                            {
                                ChangeState(stateChange[j], port.connections[0].node);
                                graph.Update();
                            }

                            return;
                        }
                    }
                    else
                    {
                        for (int k = 0; k < conditionCount; k++)
                        {
                            if (graph.state != stateCheck)
                            {
                                return;
                            }

                            if (stateChange[j].condition[k].EvaluateCondition)
                            {
                                var port = GetOutputPort(StateMachineStatics.portID + j);

                                if (port.connections.Count != 0)
                                {
                                    ChangeState(stateChange[j], port.connections[0].node);
                                    graph.Update();
                                }

                                return;
                            }
                        }
                    }
                }
            }
        }
    }
}
