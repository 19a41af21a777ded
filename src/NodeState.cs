/*
 * Ordered list of State actions for one phase of a node, with an editor display flag.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class NodeState
{
    [SerializeField]
    public bool show;
    
    public List<State> states = new List<State>();
}
