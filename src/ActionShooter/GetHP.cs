/*
 * Task that copies the owner's current HP from its Health component into a shared int and always
 * succeeds.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace ActionShooter
{
    [TaskCategory("Uno/Health")]
    [TaskDescription("Get existing HP")]
    public class GetHP : Conditional
    {
        public SharedInt m_result;

        private Health m_health;

        public override void OnStart()
        {
            m_health = GetComponent<Health>();
        }
        public override TaskStatus OnUpdate()
        {
            // No null check on m_health here, so the owner must have a Health component.
            m_result.Value = m_health.HP;
            return TaskStatus.Success;
        }
    }

}
