// Stand-in for BehaviorDesigner.Runtime.ExternalBehavior (a tree stored as an asset; src's ExternalBehaviorTree derives
// from it): holds a task list and variables that a Behavior runs in place of its own when given the asset.
using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public abstract class ExternalBehavior : ScriptableObject
    {
        [SerializeField] private BehaviorSource source = new BehaviorSource();

        public BehaviorSource Source { get { return source; } }

        public void SetTasks(params Task[] list) { source.tasks = new List<Task>(list); }

        public void SetVariable(string name, SharedVariable item)
        {
            item.Name = name;
            item.IsShared = true;
            source.variables.RemoveAll(v => v != null && v.Name == name);
            source.variables.Add(item);
        }

        public SharedVariable GetVariable(string name)
        {
            foreach (var v in source.variables) if (v != null && v.Name == name) return v;
            return null;
        }

        public void SetVariableValue(string name, object value)
        {
            var v = GetVariable(name);
            if (v == null) { v = new SharedObjectValue(); SetVariable(name, v); }
            v.SetValue(value);
        }
    }
}
