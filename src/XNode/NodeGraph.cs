/*
 * Shared run state of a graph: its nodes, the current node, its phase with the running flag, and
 * the change being carried out during an exit. Node.ChangeState writes transitionState, state and
 * running, and subclasses drive the graph from Start and Update.
 */
using UnityEngine;
using System.Collections.Generic;

namespace XNode
{
    public abstract class NodeGraph : ScriptableObject
    {
        public List<Node> nodes = new List<Node>();

        public Node currentState;

        public StateTypes state = StateTypes.Enter;

        public bool running;

        public Node.StateChange transitionState;

        public List<StateMachineTrigger> triggers = new List<StateMachineTrigger>();

        /// <summary>
        /// Component scripts the steps and conditions use, known by class name.
        /// </summary>
        public List<Object> allComponents = new List<Object>();

        public List<MonoBehaviour> allMonoBehaviour = new List<MonoBehaviour>();

        public MonoBehaviour mono;

        public abstract void Start();

        public abstract void Update();
    }
}
