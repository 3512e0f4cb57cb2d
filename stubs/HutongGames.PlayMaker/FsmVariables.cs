// Stand-in for HutongGames.PlayMaker.FsmVariables (an FSM's, or the global, variable table): variables the host adds,
// looked up by name (and type) by actions and by scripts through PlayMakerFSM.FsmVariables.
using System.Collections.Generic;

namespace HutongGames.PlayMaker
{
    public class FsmVariables
    {
        private List<NamedVariable> all = new List<NamedVariable>();

        /// <summary>Variables every FSM can name (PlayMaker's globals asset).</summary>
        public static FsmVariables GlobalVariables { get; } = new FsmVariables();

        /// <summary>Adds a variable (it becomes a named variable, UseVariable set); one of the same name is replaced.</summary>
        public void AddVariable(NamedVariable variable)
        {
            variable.UseVariable = true;
            all.RemoveAll(v => v.Name == variable.Name);
            all.Add(variable);
        }

        public NamedVariable GetVariable(string name)
        {
            foreach (var v in all) if (v.Name == name) return v;
            return null;
        }

        /// <summary>The variable with that name and type, or null.</summary>
        public NamedVariable FindVariable(VariableType type, string name)
        {
            foreach (var v in all) if (v.Name == name && v.VariableType == type) return v;
            return null;
        }

        private T Get<T>(string name) where T : NamedVariable
        {
            foreach (var v in all) if (v.Name == name && v is T t) return t;
            return null;
        }

        public FsmInt GetFsmInt(string name) { return Get<FsmInt>(name); }
        public FsmString GetFsmString(string name) { return Get<FsmString>(name); }
        public FsmObject GetFsmObject(string name) { return Get<FsmObject>(name); }

        internal FsmVariables Clone()
        {
            var copy = new FsmVariables();
            foreach (var v in all) copy.all.Add(v.CloneVariable());
            return copy;
        }
    }
}
