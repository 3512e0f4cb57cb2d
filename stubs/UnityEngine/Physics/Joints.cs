// Stand-in for UnityEngine.Joint, FixedJoint, HingeJoint, SpringJoint, ConfigurableJoint and their value structs
// (Unity engine, PhysX module): the settings a scene gives them. The simple physics keeps a joint's anchor on its
// connected anchor along locked axes (all for Fixed/Hinge, the Locked x/y/zMotion for Configurable), and a
// FixedJoint also keeps its relative rotation; springs, motors and limits are held only.
using System;

namespace UnityEngine
{
    [RequireComponent(typeof(Rigidbody))]
    public class Joint : Component
    {
        public Rigidbody connectedBody;
        public Vector3 anchor = Vector3.zero;
        public Vector3 connectedAnchor = Vector3.zero;
        public Vector3 axis = Vector3.right;
        public bool autoConfigureConnectedAnchor = true;

        [NonSerialized] internal bool m_Registered;
        [NonSerialized] internal bool m_Configured;
        [NonSerialized] internal Rigidbody m_ConfiguredFor;
        [NonSerialized] internal Quaternion m_RelativeRotation;

        public Joint() { PhysicsWorld.Register(this); }

        /// <summary>Which joint-frame axes (x, y, z) keep the anchors together.</summary>
        internal virtual bool[] LockedLinear() { return new[] { true, true, true }; }

        internal virtual bool LocksRotation { get { return false; } }

        internal virtual Vector3 SecondaryAxis { get { return Vector3.up; } }
    }

    public class FixedJoint : Joint
    {
        internal override bool LocksRotation { get { return true; } }
    }

    public class HingeJoint : Joint
    {
        public JointSpring spring;
        public JointMotor motor;
        public JointLimits limits;
        public float angle { get { return 0f; } }
        public float velocity { get { return 0f; } }
    }

    public class SpringJoint : Joint
    {
        public float spring = 10f;
        public float damper = 0.2f;
        public float maxDistance;
        public float tolerance = 0.025f;

        internal override bool[] LockedLinear() { return new[] { false, false, false }; }
    }

    public class ConfigurableJoint : Joint
    {
        public Vector3 secondaryAxis = Vector3.up;
        public ConfigurableJointMotion xMotion = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion yMotion = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion zMotion = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion angularXMotion = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion angularYMotion = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion angularZMotion = ConfigurableJointMotion.Free;
        public Quaternion targetRotation = Quaternion.identity;

        internal override bool[] LockedLinear()
        {
            return new[] { xMotion == ConfigurableJointMotion.Locked, yMotion == ConfigurableJointMotion.Locked, zMotion == ConfigurableJointMotion.Locked };
        }

        internal override bool LocksRotation
        {
            get { return angularXMotion == ConfigurableJointMotion.Locked && angularYMotion == ConfigurableJointMotion.Locked && angularZMotion == ConfigurableJointMotion.Locked; }
        }

        internal override Vector3 SecondaryAxis { get { return secondaryAxis; } }
    }

    public struct JointSpring { public float spring; public float damper; public float targetPosition; }

    public struct JointMotor { public float targetVelocity; public float force; public bool freeSpin; }

    public struct JointLimits
    {
        public float min; public float max; public float bounciness;
    }
}
