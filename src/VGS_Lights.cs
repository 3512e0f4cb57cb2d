/*
 * Switches its letter light on when a "Ball"-tagged object enters; Score_Multiplier switches all
 * three letters off once they are all lit.
 */
using UnityEngine;

//Light Up Score Multiplier
public class VGS_Lights : MonoBehaviour
{
    [SerializeField]
    GameObject Letterlit;

    void OnTriggerEnter(Collider other)
    {

        if (other.tag == "Ball")
        {


            if(Letterlit.activeSelf == false)
            {
                Letterlit.SetActive(true);
            }



        }

    }
}
