using UnityEngine;

public class AnimationSetInt : StateMachineBehaviour
{
    [SerializeField]
    private int m_parameter;
    [SerializeField]
    private string m_parameterName = "";

    //OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Runs on every entry, so the parameter is reset whenever this state starts.
        animator.SetInteger(m_parameterName, m_parameter);
    }
}
