/*
 * One side of a transition condition: its kind (boolType, varType), what it reads (a trigger, or a
 * component's field, property or method), and the names it is shown and found by.
 */
using UnityEngine;
using System;
using System.Reflection;

namespace XNode
{
    [Serializable]
    public class ConditionValue
    {
        public BoolTypes boolType;
        public VarTypes varType;

        public StateMachineTrigger trigger;

        public FieldInfo fieldInfo;
        public PropertyInfo propertyInfo;
        public MethodInfo methodInfo;

        public MonoBehaviour component;

        public int comparerIndex;

        public string conditionDisplayName;
        public string conditionName;
        public string conditionComponentName;
    }
}
