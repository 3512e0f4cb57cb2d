/*
 * Action that asks an AnimationController on this object or its children to play the named
 * animation. It succeeds when the controller reports that it played and fails otherwise.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace ActionShooter
{
    [TaskCategory("Uno/PushPop")]
    [TaskDescription("Play designated push pop animtion")]
    public class PlayAnimation : Action
    {
        public SharedString m_animationName;

        private Uno.AnimationController m_animController;

        public override void OnStart()
        {
            // The controller is cached, so the child search only repeats while none has been
            // found.
            if(!m_animController)
            {
                m_animController = gameObject.GetComponentInChildren<Uno.AnimationController>();
            }
        }

        public override TaskStatus OnUpdate()
        {
            if (!m_animController.PlayAnimation(m_animationName.Value))
            {
                return TaskStatus.Failure;
            }
            return TaskStatus.Success;
        }
    }
}
