/*
 * Conditional task that fails only when the owner's Health component reports exactly zero HP.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace ActionShooter
{
    [TaskCategory("Uno/Health")]
    [TaskDescription("Is HP greater than 0?")]
    public class Alive : Conditional
    {
        private Health m_health;

        public override void OnStart()
        {
            m_health = GetComponent<Health>();
        }

        public override TaskStatus OnUpdate()
        {
            // A missing Health component counts as alive, and any HP other than exactly 0 passes.
            if (m_health &&
                m_health.HP == 0)
            {
                return TaskStatus.Failure;
            }
            return TaskStatus.Success;
        }
    }
}
