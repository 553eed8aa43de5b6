// Stand-in for Behavior Designer's runtime (BehaviorDesigner.Runtime): a behaviour tree component that
// only holds its named shared variables. No tree of tasks runs here.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    [Serializable]
    public class SharedVariable
    {
        public string Name = "";
        public object Value;
        public virtual object GetValue() { return Value; }
        public virtual void SetValue(object value) { Value = value; }
    }

    [Serializable]
    public class SharedGameObjectList : SharedVariable
    {
        public new List<GameObject> Value = new List<GameObject>();
        public override object GetValue() { return Value; }
        public override void SetValue(object value) { Value = (List<GameObject>)value; }
    }

    public class BehaviorTree : Behaviour
    {
        public List<SharedVariable> Variables = new List<SharedVariable>();

        public SharedVariable GetVariable(string name) { return Variables.Find(v => v.Name == name); }

        public void SetVariable(string name, SharedVariable item)
        {
            Variables.Remove(GetVariable(name));
            item.Name = name;
            Variables.Add(item);
        }

        public void SetVariableValue(string name, object value)
        {
            if (GetVariable(name) == null)
                SetVariable(name, new SharedVariable());
            GetVariable(name).SetValue(value);
        }
    }
}
