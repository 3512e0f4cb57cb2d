/*
 * Runs the pre-game countdown. On the CountdownEnter signal it fires the animator's StartCountdown
 * trigger. Its public parameterless methods play the narrator lines and the number particles, and
 * DoneCountdown emits StartGame. TimerAnims emits CountdownEnter, so this object must have
 * subscribed in Awake before then.
 */
using Uno;
using UnityEngine;


namespace CustomLorvavioScript
{
public class CountdownHelper : MonoBehaviour
{
    Animator anim;
    public ParticleSystem threeParticles;
    public ParticleSystem twoParticles;
    public ParticleSystem oneParticles;
    public ParticleSystem goParticles;

    void Awake()
    {
        SignalManager.Instance.SubscribeToSignal("CountdownEnter", StartCountdown);
        anim = GetComponent<Animator>();
    }

    void OnDestroy()
    {
        SignalManager.Instance.UnsubscribeToSignal("CountdownEnter",StartCountdown);
    }

    void StartCountdown(){
        anim.SetTrigger("StartCountdown");
    }

    public void DoneCountdown(){
        // StartGame is the signal emitted when the countdown finishes.
        SignalManager.Instance.EmitSignal("StartGame");
    }

    public void Countdown3(){
        AudioManager.Instance.PlaySoundChannel("MiniGames_Countdown_Narrator_Three!", AudioManager.eChannel.VO, AudioManager.ePriority.FORCE, minWaitTime: 100f);
    }

    public void Countdown2(){
        AudioManager.Instance.PlaySoundChannel("MiniGames_Countdown_Narrator_Two!", AudioManager.eChannel.VO, AudioManager.ePriority.FORCE, minWaitTime: 100f);
    }

    public void Countdown1(){
        AudioManager.Instance.PlaySoundChannel("MiniGames_Countdown_Narrator_One!", AudioManager.eChannel.VO, AudioManager.ePriority.FORCE, minWaitTime: 100f);
    }

    public void CountdownGO(){
        AudioManager.Instance.PlaySoundChannel("MiniGames_Countdown_Narrator_GO!", AudioManager.eChannel.VO, AudioManager.ePriority.FORCE, minWaitTime: 100f);
    }

    public void Particles3(){
        threeParticles.Play();
    }

    public void Particles2(){
        twoParticles.Play();
    }

    public void Particles1(){
        oneParticles.Play();
    }

    public void ParticlesGO(){
        goParticles.Play();
    }

    
}
}
