// Stand-in for BehaviorDesigner.Runtime.SharedVariable (Behavior Designer's tree variables): a named value that tasks
// of one tree share by name, plus the typed variables src uses but does not define (SharedBool/Color/Float/GameObject
// live in src/BehaviorDesigner/Runtime/SharedVariables.cs).
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    [Serializable]
    public abstract class SharedVariable
    {
        // Protected so that copies made field by field (Instantiate) keep them.
        [SerializeField] protected string mName;
        [SerializeField] protected bool mIsShared;

        /// <summary>The variable's name in its tree; a task field with a name and IsShared set is bound to the tree's variable of that name.</summary>
        public string Name { get { return mName; } set { mName = value; } }
        /// <summary>True when the value lives in the tree (bound by name) rather than in the task alone.</summary>
        public bool IsShared { get { return mIsShared; } set { mIsShared = value; } }

        public abstract Type ValueType { get; }
        public abstract object GetValue();
        public abstract void SetValue(object value);

        internal SharedVariable CloneVariable() { return (SharedVariable)MemberwiseClone(); }

        public override string ToString() { object v = GetValue(); return v == null ? "(null)" : v.ToString(); }
    }

    [Serializable]
    public abstract class SharedVariable<T> : SharedVariable
    {
        [SerializeField] protected T mValue;

        public T Value { get { return mValue; } set { mValue = value; } }

        public override Type ValueType { get { return typeof(T); } }
        public override object GetValue() { return mValue; }

        public override void SetValue(object value)
        {
            if (value == null) { mValue = default(T); return; }
            if (value is T t) { mValue = t; return; }
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(typeof(T)) && !typeof(T).IsEnum)
            {
                mValue = (T)Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
                return;
            }
            if (typeof(T).IsEnum && (value is int || value is string))
            {
                mValue = value is string s ? (T)Enum.Parse(typeof(T), s) : (T)Enum.ToObject(typeof(T), value);
                return;
            }
            throw new InvalidCastException("Shared variable '" + Name + "' holds " + typeof(T).Name + " and cannot take a " + value.GetType().Name);
        }
    }

    [Serializable]
    public class SharedInt : SharedVariable<int>
    {
        public static implicit operator SharedInt(int value) { return new SharedInt { mValue = value }; }
    }

    [Serializable]
    public class SharedString : SharedVariable<string>
    {
        public static implicit operator SharedString(string value) { return new SharedString { mValue = value }; }
    }

    [Serializable]
    public class SharedVector3 : SharedVariable<Vector3>
    {
        public static implicit operator SharedVector3(Vector3 value) { return new SharedVector3 { mValue = value }; }
    }

    [Serializable]
    public class SharedTransform : SharedVariable<Transform>
    {
        public static implicit operator SharedTransform(Transform value) { return new SharedTransform { mValue = value }; }
    }

    /// <summary>Holds a value set by name for which the tree had no variable (SetVariableValue on an unknown name).</summary>
    [Serializable]
    public class SharedObjectValue : SharedVariable<object>
    {
    }
}
