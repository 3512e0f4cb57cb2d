/*
 * Watches the pin-hit count that each Pong_PushPop_GrandPrize_Collide raises in PushPopsHit. At
 * two hits it plays a VO. At three or more it lowers the pipe shield, returns all three pins,
 * plays the magnet effect and resets the count.
 */
using UnityEngine;
using Uno;

public class Pong_PushPop_GrandPrize : MonoBehaviour
{
    private enum PushPop { Pop1, Pop2, Pop3 }

    public int PushPopsHit;
    [SerializeField] GameObject PushPopPrefab, Target1, Target2, Target3, GrandScore;
    [SerializeField] float Importance = 100f; //Assigning own priority (for VO)
    [SerializeField] ParticleSystem MagnetEffect;
    [SerializeField] GameObject PipeShield;

    [SerializeField] AudioManager.ePriority SoundPriority; // return if lower
    [SerializeField] string SoundGroup;
    [SerializeField] float WaitTimeVO;

    private bool AudioPlayed;



    // Update is called once per frame
    void Update()
    {
        // AudioPlayed makes the VO play once while the count sits at 2; the reset below clears it
        // for the next round.
        if (PushPopsHit == 2 && !AudioPlayed)
        {
            AudioManager.Instance.PlaySoundChannel( SoundGroup,
            AudioManager.eChannel.VO,
            SoundPriority, Importance, WaitTimeVO, null );
            AudioPlayed = true;
        }

        if(PushPopsHit >= 3)
        {
            PipeShield.SetActive(false);
            Target1.GetComponent<Animation>().Play("PinReturn");
            Target2.GetComponent<Animation>().Play("PinReturn");
            Target3.GetComponent<Animation>().Play("PinReturn");
            AudioPlayed = false;
            MagnetEffect.Play();
            // Each pin script sees the count drop below its recorded value and lets its pin count
            // again.
            PushPopsHit = 0;
        }

    }


}
