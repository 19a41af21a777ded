/*
 * Base of a state machine graph's nodes: a node holds the steps run on entry and while it is
 * current, its transitions, and the ports that link each transition to a target node. Subclasses
 * supply Initialize, the StateEnter and StateUpdate coroutines, and the checks. ChangeState is how
 * a node starts a transition.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace XNode
{
    /// <summary>
    /// A state of the graph: its steps, its transitions and the ports they leave through.
    /// </summary>
    public abstract class Node : ScriptableObject
    {
        public NodeGraph graph;

        public bool startNode;

        public NodeState enterState = new NodeState();
        public NodeState updateState = new NodeState();

        public List<StateChange> stateChange = new List<StateChange>();

        public NodePorts ports = new NodePorts();

        public abstract void Initialize();

        public abstract IEnumerator StateEnter();

        public abstract IEnumerator StateUpdate();

        public abstract void UpdateCheck();

        public abstract void StateCheck(StateTypes stateCheck, CheckTypes checkType);

        public NodePort GetOutputPort(string fieldName)
        {
            // Null when no port has that fieldName.
            return ports.values.Find(x => x.fieldName == fieldName);
        }

        /// <summary>
        /// Leaves running false so that the graph.Update that follows starts the exit at once.
        /// </summary>
        public void ChangeState(StateChange change, Node target)
        {
            // The target goes on the change itself; the graph then holds that change as
            // transitionState and switches to Exit.
            change.targetNode = target;
            graph.transitionState = change;
            graph.state = StateTypes.Exit;
            graph.running = false;
        }

        [Serializable]
        public class StateChange
        {
            public NodeState exitState = new NodeState();
            public List<ConditionState> condition = new List<ConditionState>();
            public CheckTypes checkTypes;
            public bool allTrue;
            public ExitTypes exitTypes;
            public Node targetNode;
        }

        [Serializable]
        public class NodePorts
        {
            public List<NodePort> values = new List<NodePort>();
        }
    }
}
