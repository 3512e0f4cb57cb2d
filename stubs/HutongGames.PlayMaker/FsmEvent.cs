// Stand-in for HutongGames.PlayMaker.FsmEvent (PlayMaker's named events): an event is a name; states move along the
// transition whose event has the same name. FINISHED is sent by a state when all its actions have finished.
using System.Collections.Generic;

namespace HutongGames.PlayMaker
{
    public class FsmEvent
    {
        private static readonly Dictionary<string, FsmEvent> registry = new Dictionary<string, FsmEvent>();

        public string Name { get; private set; }
        /// <summary>True for events sent to every FSM (PlayMakerFSM.BroadcastEvent).</summary>
        public bool IsGlobal { get; set; }

        public FsmEvent(string name)
        {
            Name = name ?? "";
            if (!registry.ContainsKey(Name)) registry[Name] = this;
        }

        /// <summary>The event of that name, made on first use.</summary>
        public static FsmEvent GetFsmEvent(string name)
        {
            FsmEvent e;
            if (name != null && registry.TryGetValue(name, out e)) return e;
            return new FsmEvent(name);
        }

        public static bool EventListContains(string name) { return name != null && registry.ContainsKey(name); }

        public static FsmEvent Finished { get { return GetFsmEvent("FINISHED"); } }

        public override string ToString() { return Name; }
    }
}
