/*
 * One transition condition, read entirely through conditionA. ConditionValue fetches the bound
 * trigger, field, property or method result as a bool, and EvaluateCondition turns it into pass or
 * fail. EvaluateConditionType and EvaluateBoolType classify the condition from substrings of its
 * display name, type first.
 */
using UnityEngine;
using XNode;

namespace XNode
{
    [System.Serializable]
    public class ConditionState
    {
        public ConditionValue conditionA;
        public ConditionValue conditionB;

        public bool show;

        /// <summary>
        /// Non-trigger results go through Convert.ToBoolean, so a field holding int 3 reads as true
        /// and a null result reads as false.
        /// </summary>
        public bool ConditionValue
        {
            get
            {
                switch (conditionA.boolType)
                {
                    case BoolTypes.Trigger:
                        return conditionA.trigger.value;
                    case BoolTypes.Field:
                        return System.Convert.ToBoolean(conditionA.fieldInfo.GetValue(conditionA.component));
                    case BoolTypes.Property:
                        return System.Convert.ToBoolean(conditionA.propertyInfo.GetValue(conditionA.component, null));
                    case BoolTypes.Method:
                        return System.Convert.ToBoolean(conditionA.methodInfo.Invoke(conditionA.component, null));
                    // Type This, or any other unhandled type, reads as false.
                    default:
                        break;
                }

                return false;
            }
        }

        public bool EvaluateCondition
        {
            get {
                switch (conditionA.varType)
                {
                    // A set trigger passes once and is cleared, so after SetTrigger the first
                    // evaluation returns true and the next returns false.
                    case VarTypes.Trigger:
                        if (ConditionValue)
                        {
                            conditionA.trigger.value = false;
                            return true;
                        }

                        return false;
                    case VarTypes.Bool:
                        // comparerIndex is converted with Convert.ToBoolean: for a number, 0
                        // expects the value to be false and any other value expects true.
                        return ConditionValue == System.Convert.ToBoolean(conditionA.comparerIndex);
                    default:
                        break;
                }

                return false;
            }
        }

        /// <summary>
        /// Expects boolType set first by EvaluateConditionType; if neither branch matches, varType
        /// is left unchanged.
        /// </summary>
        public void EvaluateBoolType()
        {
            if (conditionA.boolType == BoolTypes.Trigger)
            {
                conditionA.varType = VarTypes.Trigger;
            }
            else if (conditionA.conditionDisplayName.Contains(StateMachineStatics.boolean))
            {
                conditionA.varType = VarTypes.Bool;
            }
        }

        /// <summary>
        /// Checked in this order, with case-sensitive substring matching, so the first keyword
        /// found wins: a display name containing both "Trigger" and "Field" becomes Trigger. Names
        /// with no keyword become This.
        /// </summary>
        public void EvaluateConditionType()
        {
            if (conditionA.conditionDisplayName.Contains(StateMachineStatics.trigger))
            {
                conditionA.boolType = BoolTypes.Trigger;
            }
            else if (conditionA.conditionDisplayName.Contains(StateMachineStatics.field))
            {
                conditionA.boolType = BoolTypes.Field;
            }
            else if (conditionA.conditionDisplayName.Contains(StateMachineStatics.property))
            {
                conditionA.boolType = BoolTypes.Property;
            }
            else if (conditionA.conditionDisplayName.Contains(StateMachineStatics.method))
            {
                conditionA.boolType = BoolTypes.Method;
            }
            else
            {
                conditionA.boolType = BoolTypes.This;
            }
        }
    }
}
