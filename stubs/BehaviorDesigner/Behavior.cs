// Stand-in for BehaviorDesigner.Runtime.Behavior (the Behavior Designer tree component; src's BehaviorTree derives from
// it): the tree graph lives in assets that do not exist, so the host gives the tree a task list (SetTasks) and its
// variables (SetVariable), and the tree runs the list as a Sequence: each task gets OnStart, then OnUpdate every frame
// until it returns Success (next task, same frame) or Failure (the tree ends with Failure); after the last task the
// tree ends with Success. On end OnBehaviorEnd is raised, or with restartWhenComplete the list starts over next frame.
// Each tree instance runs its own copies of the given tasks; task SharedVariable fields that have a Name and IsShared
// are bound to the tree's variable of that name.
using System;
using System.Collections.Generic;
using System.Reflection;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    /// <summary>A tree's graph: its task list and variables (one serializable object, so Instantiate copies it).</summary>
    [Serializable]
    public class BehaviorSource
    {
        public List<Task> tasks = new List<Task>();
        public List<SharedVariable> variables = new List<SharedVariable>();
    }

    public abstract class Behavior : MonoBehaviour
    {
        public delegate void BehaviorHandler();

        // Serialized settings and the host-given graph (shared with clones; never changed while running).
        public bool restartWhenComplete = false;
        public string behaviorName = "Behavior";
        [SerializeField] private BehaviorSource source = new BehaviorSource();

        // Runtime state of this instance.
        [NonSerialized] private Dictionary<string, SharedVariable> runtimeVars;
        [NonSerialized] private List<Task> runtimeTasks;
        [NonSerialized] private int current;
        [NonSerialized] private bool currentStarted;
        [NonSerialized] private bool running;
        [NonSerialized] private bool restartPending;
        [NonSerialized] private bool hasStarted;

        /// <summary>Raised when the tree runs to its end (Success or Failure) and does not restart. Parameterless: src's
        /// SpawnControl subscribes a void() method.</summary>
        [field: NonSerialized] public event BehaviorHandler OnBehaviorEnd;

        // ---- host API: what the tree asset would hold ----

        /// <summary>Gives the tree its task list, run in order like a Sequence.</summary>
        public void SetTasks(params Task[] list)
        {
            if (running) DisableBehavior();
            source = new BehaviorSource { tasks = new List<Task>(list), variables = source.variables };
            runtimeTasks = null;
        }

        /// <summary>Adds or replaces a tree variable; its Name becomes <paramref name="name"/> and IsShared is set.</summary>
        public void SetVariable(string name, SharedVariable item)
        {
            if (item == null) throw new ArgumentNullException("item");
            item.Name = name;
            item.IsShared = true;
            if (runtimeVars != null) { runtimeVars[name] = item; RebindRunningTasks(); return; }
            var vars = new List<SharedVariable>(source.variables);
            vars.RemoveAll(v => v != null && v.Name == name);
            vars.Add(item);
            source = new BehaviorSource { tasks = source.tasks, variables = vars };
        }

        // ---- variables ----

        private void EnsureVariables()
        {
            if (runtimeVars != null) return;
            runtimeVars = new Dictionary<string, SharedVariable>();
            foreach (var v in source.variables)
            {
                if (v == null || string.IsNullOrEmpty(v.Name)) continue;
                var copy = v.CloneVariable();
                copy.IsShared = true;
                runtimeVars[v.Name] = copy;
            }
        }

        public SharedVariable GetVariable(string name)
        {
            EnsureVariables();
            SharedVariable v;
            return runtimeVars.TryGetValue(name, out v) ? v : null;
        }

        /// <summary>Sets the named variable's value; an unknown name gets a new untyped variable and a warning.</summary>
        public void SetVariableValue(string name, object value)
        {
            var v = GetVariable(name);
            if (v == null)
            {
                Debug.LogWarning("Behavior tree '" + behaviorName + "' on " + gameObject.name + " has no variable named '" + name + "'; adding an untyped one");
                v = new SharedObjectValue { Name = name, IsShared = true };
                runtimeVars[name] = v;
            }
            if (value is SharedVariable sv) { v.SetValue(sv.GetValue()); return; }
            v.SetValue(value);
        }

        // ---- tasks ----

        private void BuildTasks()
        {
            EnsureVariables();
            runtimeTasks = new List<Task>();
            foreach (var t in source.tasks)
            {
                if (t == null) continue;
                var copy = t.CloneTask();
                copy.Attach(this);
                BindVariables(copy);
                runtimeTasks.Add(copy);
            }
        }

        private void BindVariables(Task task)
        {
            for (Type type = task.GetType(); type != null && type != typeof(Task); type = type.BaseType)
            {
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!typeof(SharedVariable).IsAssignableFrom(f.FieldType)) continue;
                    var v = (SharedVariable)f.GetValue(task);
                    if (v == null)
                    {
                        if (f.FieldType.IsAbstract || f.FieldType.GetConstructor(Type.EmptyTypes) == null) continue;
                        f.SetValue(task, Activator.CreateInstance(f.FieldType));
                        continue;
                    }
                    if (v.IsShared && !string.IsNullOrEmpty(v.Name))
                    {
                        SharedVariable treeVar;
                        if (!runtimeVars.TryGetValue(v.Name, out treeVar))
                        {
                            treeVar = v.CloneVariable();
                            runtimeVars[v.Name] = treeVar;
                        }
                        if (!f.FieldType.IsInstanceOfType(treeVar))
                            throw new InvalidCastException("Task " + task + " field '" + f.Name + "' is " + f.FieldType.Name + " but tree variable '" + v.Name + "' is " + treeVar.GetType().Name);
                        f.SetValue(task, treeVar);
                    }
                    else
                    {
                        f.SetValue(task, v.CloneVariable());
                    }
                }
            }
        }

        private void RebindRunningTasks()
        {
            if (runtimeTasks == null) return;
            foreach (var t in runtimeTasks) BindVariables(t);
        }

        /// <summary>The task now running, or null.</summary>
        private Task ActiveTask { get { return running && runtimeTasks != null && current < runtimeTasks.Count ? runtimeTasks[current] : null; } }

        // ---- running ----

        /// <summary>Starts the tree from its first task.</summary>
        public void EnableBehavior()
        {
            if (running) return;
            BuildTasks();
            foreach (var t in runtimeTasks) t.OnAwake();
            running = true;
            restartPending = false;
            current = 0;
            currentStarted = false;
        }

        /// <summary>Stops the tree.</summary>
        public void DisableBehavior()
        {
            if (!running) return;
            var task = ActiveTask;
            if (task != null && currentStarted) task.OnEnd();
            running = false;
            currentStarted = false;
        }

        private void Start()
        {
            hasStarted = true;
            if (!running) EnableBehavior();
        }

        private void OnEnable()
        {
            if (hasStarted && !running) EnableBehavior();
        }

        private void OnDisable()
        {
            DisableBehavior();
        }

        private void Update()
        {
            if (restartPending && running) Restart();
            Tick();
        }

        private void Tick()
        {
            if (!running || restartPending) return;
            while (running && current < runtimeTasks.Count)
            {
                var task = runtimeTasks[current];
                if (!currentStarted) { currentStarted = true; task.OnStart(); if (!running) return; }
                TaskStatus status = task.OnUpdate();
                if (!running || task != ActiveTask) return;
                if (status == TaskStatus.Running) return;
                task.OnEnd();
                currentStarted = false;
                if (status == TaskStatus.Failure) { Complete(); return; }
                current++;
            }
            if (running && current >= runtimeTasks.Count) Complete();
        }

        private void Complete()
        {
            if (restartWhenComplete)
            {
                restartPending = true;
                return;
            }
            running = false;
            if (OnBehaviorEnd != null) OnBehaviorEnd();
        }

        private void Restart()
        {
            restartPending = false;
            current = 0;
            currentStarted = false;
        }
    }
}
