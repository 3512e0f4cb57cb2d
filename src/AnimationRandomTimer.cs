using UnityEngine;

public class AnimationRandomTimer : StateMachineBehaviour
{
    [SerializeField]
    private float m_Min;
    [SerializeField]
    private float m_Max;
    [SerializeField]
    private string m_ParameterName = "";
    private float m_Timer;

    //OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // pick a random starting time for the timer
        m_Timer = Random.Range(m_Min, m_Max);
    }

    //OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // update the timer
        m_Timer -= Time.deltaTime;
        // Falls by one per second from the random start and keeps going below zero; a start of 2
        // reaches 0 after 2 seconds.
        animator.SetFloat(m_ParameterName, m_Timer);
    }
}
