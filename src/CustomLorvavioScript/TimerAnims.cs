/*
 * Starts the timer animation on the kTimerAnim signal. Its StartCountdown emits CountdownEnter,
 * which CountdownHelper answers by starting the countdown.
 */
using UnityEngine;
using Uno;

namespace CustomLorvavioScript
{
public class TimerAnims : MonoBehaviour
{
    Animator anim;

    void Awake()
    {
        SignalManager.Instance.SubscribeToSignal("kTimerAnim", StartAnim);
        anim = GetComponent<Animator>();
    }

    void OnDestroy()
    {
        SignalManager.Instance.UnsubscribeToSignal("kTimerAnim", StartAnim);
    }

    void StartAnim(){
        anim.SetTrigger("Start");
    }

    public void StartCountdown(){
        SignalManager.Instance.EmitSignal("CountdownEnter");
    }
}
}
