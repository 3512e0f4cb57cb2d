// Stand-in for BehaviorDesigner.Runtime.Tasks (Behavior Designer's task classes): the task base with the messages a
// tree sends (OnAwake/OnStart/OnUpdate/OnEnd; OnPause, which src's tasks override, is never sent: no tree here pauses),
// its owner's gameObject/transform and GetComponent, the Action and Conditional leaves, TaskStatus and the editor
// attributes src puts on its tasks.
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus { Inactive, Failure, Success, Running }

    public abstract class Task
    {
        /// <summary>The GameObject and Transform of the tree running this task (set when the tree loads it).</summary>
        protected GameObject gameObject;
        protected Transform transform;

        internal void Attach(Behavior owner)
        {
            gameObject = owner.gameObject;
            transform = owner.transform;
        }

        internal Task CloneTask() { return (Task)MemberwiseClone(); }

        public virtual void OnAwake() { }
        public virtual void OnStart() { }
        public virtual TaskStatus OnUpdate() { return TaskStatus.Success; }
        public virtual void OnEnd() { }
        public virtual void OnPause(bool paused) { }

        protected T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
    }

    /// <summary>A leaf that does something.</summary>
    public abstract class Action : Task { }

    /// <summary>A leaf that tests something.</summary>
    public abstract class Conditional : Task { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class TaskCategoryAttribute : Attribute
    {
        public string Category { get; private set; }
        public TaskCategoryAttribute(string category) { Category = category; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class TaskDescriptionAttribute : Attribute
    {
        public string Description { get; private set; }
        public TaskDescriptionAttribute(string description) { Description = description; }
    }
}
