/*
 * Adds each frame's scaled delta time to a counter and plays the assigned sequence once, when the
 * counter reaches delay seconds. Start only logs an error when no sequence is assigned.
 */
using UnityEngine;

namespace WellFired
{
public class AutoPlaySequence : MonoBehaviour {

    public USSequencer sequence;

    public float delay = 1.0f;
    float currentTime = 0.0f;

    bool hasPlayed = false;

	// Use this for initialization
	void Start () {
        if(sequence == false)
        {
            Debug.LogError("You have added an AutoPlaySequence, however you haven't assigned it a sequence", this.gameObject);
            return;
        }
	}
	
	// Update is called once per frame
	void Update () {
        
        if(hasPlayed == true)
        {
            return;
        }

        currentTime += Time.deltaTime;

        if(currentTime >= delay && sequence != null)
        {
            sequence.Play();
            // Set after playing so every later frame returns early and Play is not called again.
            hasPlayed = true;
        }
	}
}
}
