// Stand-in for UnityEngine.PhysicMaterial (Unity engine, PhysX module): a surface's friction and bounciness with
// their combine modes; the simulation reads bounciness and dynamicFriction when resolving contacts.
namespace UnityEngine
{
    public class PhysicMaterial : Object
    {
        public float bounciness;
        public float dynamicFriction = 0.6f;
        public float staticFriction = 0.6f;
        public PhysicMaterialCombine frictionCombine = PhysicMaterialCombine.Average;
        public PhysicMaterialCombine bounceCombine = PhysicMaterialCombine.Average;

        public PhysicMaterial() { }

        public PhysicMaterial(string name) { this.name = name; }

        internal PhysicMaterial CloneInstance()
        {
            return new PhysicMaterial(name.EndsWith(" (Instance)") ? name : name + " (Instance)")
            {
                bounciness = bounciness, dynamicFriction = dynamicFriction, staticFriction = staticFriction,
                frictionCombine = frictionCombine, bounceCombine = bounceCombine
            };
        }

        internal static float Combine(float a, float b, PhysicMaterialCombine ma, PhysicMaterialCombine mb)
        {
            // Unity picks the mode with the higher priority: Average < Minimum < Multiply < Maximum.
            var mode = Priority(ma) >= Priority(mb) ? ma : mb;
            switch (mode)
            {
                case PhysicMaterialCombine.Minimum: return Mathf.Min(a, b);
                case PhysicMaterialCombine.Multiply: return a * b;
                case PhysicMaterialCombine.Maximum: return Mathf.Max(a, b);
                default: return (a + b) * 0.5f;
            }
        }

        private static int Priority(PhysicMaterialCombine m)
        {
            switch (m)
            {
                case PhysicMaterialCombine.Minimum: return 1;
                case PhysicMaterialCombine.Multiply: return 2;
                case PhysicMaterialCombine.Maximum: return 3;
                default: return 0;
            }
        }
    }
}
