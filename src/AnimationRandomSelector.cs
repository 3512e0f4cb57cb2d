using UnityEngine;

public class AnimationRandomSelector : StateMachineBehaviour
{
    [SerializeField]
    private int m_numSelections;
    [SerializeField]
    private string m_parameterName = "";

    //OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Yields 0 to m_numSelections - 1, so 3 selections give 0, 1 or 2.
        int value = Random.Range(0, m_numSelections);
        animator.SetInteger(m_parameterName, value);
    }
}
