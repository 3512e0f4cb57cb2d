/*
 * Typed shared variables for bool, Color, float and GameObject, each a serializable SharedVariable
 * subclass. Implicit conversions let a plain value be written wherever one of these is expected,
 * wrapping it in a new instance every time.
 */
namespace BehaviorDesigner.Runtime
{
    using System;
    using UnityEngine;

    [Serializable]
    public class SharedBool : SharedVariable<bool>
    {
        public static implicit operator SharedBool(bool value) => 
            new SharedBool { mValue = value };
    }

    [Serializable]
    public class SharedColor : SharedVariable<UnityEngine.Color>
    {
        public static implicit operator SharedColor(UnityEngine.Color value) => 
            new SharedColor { mValue = value };
    }

    [Serializable]
    public class SharedFloat : SharedVariable<float>
    {
        /// <summary>
        /// Unlike the other three conversions, this one assigns through the Value property rather
        /// than mValue, so whatever that setter does also runs here.
        /// </summary>
        public static implicit operator SharedFloat(float value) => 
            new SharedFloat { Value = value };
    }

    [Serializable]
    public class SharedGameObject : SharedVariable<GameObject>
    {
        public static implicit operator SharedGameObject(GameObject value) => 
            new SharedGameObject { mValue = value };
    }
}
