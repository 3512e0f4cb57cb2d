// Stand-in for UnityEngine.Physics (Unity engine): the fixed-step entry that the frame loop calls; the
// simulation itself is in stubs/UnityEngine/Physics.
namespace UnityEngine
{
    public static partial class Physics
    {
        public static void Simulate(float step) { SimulateStep(step); }
        static partial void SimulateStep(float step);
    }
}
