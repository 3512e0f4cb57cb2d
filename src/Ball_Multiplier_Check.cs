/*
 * Polls Score_Multiplier.AllLettersHit every frame and sets this object's material to match the
 * current level.
 */
using UnityEngine;

public class Ball_Multiplier_Check : MonoBehaviour
{
     [SerializeField] private Material Level2Ball;
     [SerializeField] private Material Level3Ball;
     [SerializeField] private Material Level4Ball;
     [SerializeField] private Material Level5Ball;
    void Update()
    {
        // Values 1 to 4 map to Level2Ball through Level5Ball; at 0 the material is left unchanged.
        if(Score_Multiplier.AllLettersHit == 1)
        {
            gameObject.GetComponent<MeshRenderer>().material = Level2Ball;
        }

        if(Score_Multiplier.AllLettersHit == 2)
        {
            gameObject.GetComponent<MeshRenderer>().material = Level3Ball;
        }

        if(Score_Multiplier.AllLettersHit == 3)
        {
            gameObject.GetComponent<MeshRenderer>().material = Level4Ball;
        }

        if(Score_Multiplier.AllLettersHit == 4)
        {
            gameObject.GetComponent<MeshRenderer>().material = Level5Ball;
        }

    }


}
