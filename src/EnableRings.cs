/*
 * When a collider tagged "Coins" enters this trigger, every Renderer on that object and its
 * children is enabled.
 */
using UnityEngine;

public class EnableRings : MonoBehaviour {
    private void OnTriggerEnter( Collider col ) {

        if (col.tag == "Coins") { 
            foreach(Renderer coinRenderer in col.gameObject.GetComponentsInChildren<Renderer>()) {
                coinRenderer.enabled = true;
            }
            
        }

    }
}
