using UnityEngine;

public class AnimationRandomInteger : StateMachineBehaviour
{
    [SerializeField]
    private int m_Min;
    [SerializeField]
    private int m_Max;
    [SerializeField]
    private string m_ParameterName = "";

    //OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // The integer overload excludes m_Max: min 1, max 4 yields 1, 2 or 3.
        int value = Random.Range(m_Min, m_Max);
        animator.SetInteger(m_ParameterName, value);
    }
}
