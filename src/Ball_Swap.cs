/*
 * Replaces any colliding object with a Ball component by a new NewBall instance at
 * NewBallTransform.
 */
using UnityEngine;

public class Ball_Swap : MonoBehaviour
{
    [SerializeField] GameObject NewBall;
    [SerializeField] private Transform NewBallTransform;
    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.GetComponent<Ball>() != null)
        {
            Destroy(col.gameObject);
            Instantiate(NewBall, NewBallTransform.transform.position, NewBallTransform.transform.rotation);
        }
    }

}
