// Stand-in for BehaviorDesigner.Runtime.Tasks (Behavior Designer's task classes): the task base with the messages a
// tree sends (OnAwake/OnStart/OnUpdate/OnEnd/OnPause...), its owner's gameObject/transform and component helpers, the
// Action and Conditional leaves, TaskStatus and the editor attributes src puts on its tasks.
using System;
using System.Collections;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus { Inactive, Failure, Success, Running }

    public abstract class Task
    {
        /// <summary>The GameObject and Transform of the tree running this task (set when the tree loads it).</summary>
        protected GameObject gameObject;
        protected Transform transform;

        public Behavior Owner { get; private set; }
        public string FriendlyName { get; set; }
        public int ID { get; internal set; }

        internal void Attach(Behavior owner)
        {
            Owner = owner;
            gameObject = owner != null ? owner.gameObject : null;
            transform = owner != null ? owner.transform : null;
        }

        internal Task CloneTask() { return (Task)MemberwiseClone(); }

        public virtual void OnAwake() { }
        public virtual void OnStart() { }
        public virtual TaskStatus OnUpdate() { return TaskStatus.Success; }
        public virtual void OnFixedUpdate() { }
        public virtual void OnLateUpdate() { }
        public virtual void OnEnd() { }
        public virtual void OnPause(bool paused) { }
        public virtual void OnReset() { }
        public virtual void OnBehaviorRestart() { }
        public virtual void OnBehaviorComplete() { }
        public virtual void OnTriggerEnter(Collider other) { }
        public virtual void OnTriggerExit(Collider other) { }
        public virtual void OnCollisionEnter(Collision collision) { }
        public virtual void OnCollisionExit(Collision collision) { }

        protected T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        protected Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        protected Coroutine StartCoroutine(IEnumerator routine) { return Owner.StartCoroutine(routine); }
        protected void StopCoroutine(IEnumerator routine) { Owner.StopCoroutine(routine); }
        protected void StopAllCoroutines() { Owner.StopAllCoroutines(); }

        public override string ToString() { return string.IsNullOrEmpty(FriendlyName) ? GetType().Name : FriendlyName; }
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
