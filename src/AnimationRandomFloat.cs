using UnityEngine;

public class AnimationRandomFloat : StateMachineBehaviour
{
    [SerializeField]
    private float m_Min;
    [SerializeField]
    private float m_Max;
    [SerializeField]
    private string m_ParameterName = "";

    //OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // The float overload can return m_Max itself, unlike the integer overload.
        float value = Random.Range(m_Min, m_Max);
        animator.SetFloat(m_ParameterName, value);
    }
}
