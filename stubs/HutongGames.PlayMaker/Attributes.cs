// Stand-in for HutongGames.PlayMaker's editor attributes (PlayMaker, a visual state-machine tool): the category,
// tooltip, hint and slider metadata src puts on its FSM actions. They carry their arguments and do nothing else.
using System;

namespace HutongGames.PlayMaker
{
    /// <summary>
    /// This enum has fewer categories than PlayMaker's own ActionCategory, which also has others
    /// such as Array and Convert.
    /// </summary>
    public enum ActionCategory
    {
        Animation, Animator, Application, Audio, Camera, Character, Color, Debug, Effects, Events, GameObject, GUI,
        Input, Level, Lights, Logic, Material, Math, Movie, Physics, Physics2D, Renderer, Scene, ScriptControl,
        StateMachine, String, Time, Transform, Vector2, Vector3
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ActionCategoryAttribute : Attribute
    {
        public string Category { get; private set; }
        public ActionCategoryAttribute(string category) { Category = category; }
        public ActionCategoryAttribute(ActionCategory category) { Category = category.ToString(); }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class TooltipAttribute : Attribute
    {
        public string Text { get; private set; }
        public TooltipAttribute(string text) { Text = text; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class RequiredFieldAttribute : Attribute { }

    public enum UIHint
    {
        None, TextArea, Behaviour, Script, Method, Coroutine, Tag, Layer, Description, Variable, ScriptComponent,
        Comment, NamedColor, NamedTexture, FsmName, FsmEvent, FsmFloat, FsmInt, FsmBool, FsmString, FsmVector3,
        FsmGameObject, FsmColor, Animation, AnimatorFloat, AnimatorBool, AnimatorInt, AnimatorTrigger, SortingLayer, TagMenu
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class UIHintAttribute : Attribute
    {
        public UIHint Hint { get; private set; }
        public UIHintAttribute(UIHint hint) { Hint = hint; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class HasFloatSliderAttribute : Attribute
    {
        public float MinValue { get; private set; }
        public float MaxValue { get; private set; }
        public HasFloatSliderAttribute(float minValue, float maxValue) { MinValue = minValue; MaxValue = maxValue; }
    }
}
