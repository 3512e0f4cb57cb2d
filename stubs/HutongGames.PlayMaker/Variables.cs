// Stand-in for HutongGames.PlayMaker's variable types (PlayMaker, a visual state-machine tool): named, typed values
// that an FSM's actions share. A field holding a variable with UseVariable and a Name is bound, when its FSM starts,
// to the FSM's (or the globals') variable of that name; otherwise it holds a literal value. IsNone means "use a
// variable" with no name given.
using System;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public enum VariableType
    {
        Unknown = -1, Float, Int, Bool, GameObject, String, Vector2, Vector3, Color, Rect, Material, Texture,
        Quaternion, Object, Array, Enum
    }

    public interface INamedVariable
    {
        string Name { get; }
        bool IsNone { get; }
        bool UseVariable { get; }
        object RawValue { get; set; }
        VariableType VariableType { get; }
    }

    [Serializable]
    public abstract class NamedVariable : INamedVariable
    {
        [SerializeField] private string name = "";
        [SerializeField] private bool useVariable;

        public string Name { get { return name; } set { name = value ?? ""; } }
        public bool UseVariable { get { return useVariable; } set { useVariable = value; } }
        public bool IsNone { get { return useVariable && string.IsNullOrEmpty(name); } }
        public string Tooltip { get; set; }

        public abstract VariableType VariableType { get; }
        public abstract Type ValueType { get; }
        public abstract object RawValue { get; set; }

        protected NamedVariable() { }
        protected NamedVariable(string name) { this.name = name ?? ""; useVariable = true; }

        internal NamedVariable CloneVariable() { return (NamedVariable)MemberwiseClone(); }

        public override string ToString() { object v = RawValue; return v == null ? "None" : v.ToString(); }
    }

    /// <summary>Shared body of the typed variables (Value plus RawValue conversion).</summary>
    [Serializable]
    public abstract class FsmTypedVariable<T> : NamedVariable
    {
        [SerializeField] private T value;

        protected FsmTypedVariable() { }
        protected FsmTypedVariable(string name) : base(name) { }

        public T Value { get { return value; } set { this.value = value; } }
        public override Type ValueType { get { return typeof(T); } }

        public override object RawValue
        {
            get { return value; }
            set
            {
                // A null gives default(T) here, and a convertible value of another type is
                // converted; PlayMaker's own typed variables cast the object straight to their
                // type, so both inputs throw there.
                if (value == null) { this.value = default(T); return; }
                if (value is T t) { this.value = t; return; }
                if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(typeof(T)))
                {
                    this.value = (T)Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
                    return;
                }
                throw new InvalidCastException("FSM variable '" + Name + "' holds " + typeof(T).Name + " and cannot take a " + value.GetType().Name);
            }
        }
    }

    [Serializable] public class FsmFloat : FsmTypedVariable<float>
    {
        public FsmFloat() { } public FsmFloat(string name) : base(name) { }
        public override VariableType VariableType { get { return VariableType.Float; } }
        public static implicit operator FsmFloat(float value) { return new FsmFloat { Value = value }; }
    }

    [Serializable] public class FsmInt : FsmTypedVariable<int>
    {
        public FsmInt() { } public FsmInt(string name) : base(name) { }
        public override VariableType VariableType { get { return VariableType.Int; } }
        public static implicit operator FsmInt(int value) { return new FsmInt { Value = value }; }
    }

    [Serializable] public class FsmBool : FsmTypedVariable<bool>
    {
        public FsmBool() { } public FsmBool(string name) : base(name) { }
        public override VariableType VariableType { get { return VariableType.Bool; } }
        public static implicit operator FsmBool(bool value) { return new FsmBool { Value = value }; }
    }

    [Serializable] public class FsmString : FsmTypedVariable<string>
    {
        public FsmString() { Value = ""; } public FsmString(string name) : base(name) { Value = ""; }
        public override VariableType VariableType { get { return VariableType.String; } }
        public static implicit operator FsmString(string value) { return new FsmString { Value = value }; }
        public override string ToString() { return Value ?? ""; }
    }

    [Serializable] public class FsmGameObject : FsmTypedVariable<GameObject>
    {
        public FsmGameObject() { } public FsmGameObject(string name) : base(name) { }
        public override VariableType VariableType { get { return VariableType.GameObject; } }
        public static implicit operator FsmGameObject(GameObject value) { return new FsmGameObject { Value = value }; }
    }

    [Serializable] public class FsmVector2 : FsmTypedVariable<Vector2>
    {
        public FsmVector2() { } public FsmVector2(string name) : base(name) { }
        public override VariableType VariableType { get { return VariableType.Vector2; } }
        public static implicit operator FsmVector2(Vector2 value) { return new FsmVector2 { Value = value }; }
    }

    [Serializable] public class FsmVector3 : FsmTypedVariable<Vector3>
    {
        public FsmVector3() { } public FsmVector3(string name) : base(name) { }
        public override VariableType VariableType { get { return VariableType.Vector3; } }
        public static implicit operator FsmVector3(Vector3 value) { return new FsmVector3 { Value = value }; }
    }

    [Serializable] public class FsmColor : FsmTypedVariable<Color>
    {
        public FsmColor() { } public FsmColor(string name) : base(name) { }
        public override VariableType VariableType { get { return VariableType.Color; } }
        public static implicit operator FsmColor(Color value) { return new FsmColor { Value = value }; }
    }

    [Serializable] public class FsmObject : FsmTypedVariable<UnityEngine.Object>
    {
        public FsmObject() { } public FsmObject(string name) : base(name) { }
        /// <summary>The kind of object the variable is meant to hold (editor filter).</summary>
        public Type ObjectType { get; set; }
        public override VariableType VariableType { get { return VariableType.Object; } }
        public static implicit operator FsmObject(UnityEngine.Object value) { return new FsmObject { Value = value }; }
    }

    public enum OwnerDefaultOption { UseOwner, SpecifyGameObject }

    /// <summary>Either the FSM's own GameObject or a given one (see Fsm.GetOwnerDefaultTarget).</summary>
    [Serializable]
    public class FsmOwnerDefault
    {
        [SerializeField] private OwnerDefaultOption ownerOption;
        [SerializeField] private FsmGameObject gameObject = new FsmGameObject();

        public OwnerDefaultOption OwnerOption { get { return ownerOption; } set { ownerOption = value; } }
        public FsmGameObject GameObject { get { return gameObject; } set { gameObject = value; } }

        public FsmOwnerDefault() { }
        public FsmOwnerDefault(GameObject target) { ownerOption = OwnerDefaultOption.SpecifyGameObject; gameObject = target; }

        internal FsmOwnerDefault Clone()
        {
            var copy = (FsmOwnerDefault)MemberwiseClone();
            if (gameObject != null) copy.gameObject = (FsmGameObject)gameObject.CloneVariable();
            return copy;
        }
    }

    /// <summary>A value of any variable type: either a reference to a named variable (NamedVar) or a literal of Type.</summary>
    [Serializable]
    public class FsmVar
    {
        [SerializeField] private VariableType type = VariableType.Unknown;
        [SerializeField] private object value;
        [SerializeField] private NamedVariable namedVar;

        public FsmVar() { }
        public FsmVar(INamedVariable variable) { NamedVar = variable as NamedVariable; }
        public FsmVar(VariableType type, object value) { this.type = type; this.value = value; }

        public VariableType Type { get { return namedVar != null ? namedVar.VariableType : type; } set { type = value; } }
        public string variableName { get { return namedVar != null ? namedVar.Name : ""; } }

        /// <summary>The referenced variable; setting it also sets Type.</summary>
        public NamedVariable NamedVar
        {
            get { return namedVar; }
            set { namedVar = value; if (value != null) type = value.VariableType; }
        }

        public bool IsNone { get { return namedVar != null ? namedVar.IsNone : type == VariableType.Unknown; } }

        public object GetValue() { return namedVar != null ? namedVar.RawValue : value; }

        public void SetValue(object newValue)
        {
            if (namedVar != null) namedVar.RawValue = newValue; else value = newValue;
        }

        /// <summary>Copies this value into the target variable.</summary>
        public void ApplyValueTo(INamedVariable target)
        {
            if (target == null) return;
            target.RawValue = GetValue();
        }

        /// <summary>Copies the source variable's value into this one.</summary>
        public void GetValueFrom(INamedVariable source)
        {
            if (source == null) return;
            if (namedVar == null && type == VariableType.Unknown) type = source.VariableType;
            SetValue(source.RawValue);
        }

        internal FsmVar Clone()
        {
            var copy = (FsmVar)MemberwiseClone();
            if (namedVar != null) copy.namedVar = namedVar.CloneVariable();
            return copy;
        }

        public override string ToString() { object v = GetValue(); return v == null ? "None" : v.ToString(); }
    }
}
