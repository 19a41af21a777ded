/*
 * A named output of a node and the nodes it connects to; Node.GetOutputPort finds one by
 * fieldName.
 */
using System;
using System.Collections.Generic;

namespace XNode
{
    [Serializable]
    public class NodePort
    {
        public string fieldName;

        public Node node;

        public List<Connection> connections = new List<Connection>();

        [Serializable]
        public class Connection
        {
            public Node node;
        }
    }
}
