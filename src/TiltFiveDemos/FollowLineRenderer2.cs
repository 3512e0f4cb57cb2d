/*
 * Steers a Rigidbody along the line of the LorvavioWandPointerArc2 in the scene. Each physics step
 * sets its velocity toward every tenth point, and the first collision ends steering and switches
 * on gravity.
 */
using UnityEngine;
using UnityEngine.XR.WSA;
using XInputDotNetPure;

namespace TiltFiveDemos
{
public class FollowLineRenderer2 : MonoBehaviour
{
    public int speed;
    private int index = 0;
    private Vector3[] points;
    private Vector3 initPosition;
    private Rigidbody body;

    void Start()
    {

        LineRenderer lre = FindObjectOfType<LorvavioWandPointerArc2>().line;
        initPosition = lre.transform.TransformPoint(lre.GetPosition(0));
        points = new Vector3[lre.positionCount];
        for (int i = 0; i < points.Length; i++)
        {
            // Points are converted into world coordinates through the line's own transform.
            points[i] = lre.transform.TransformPoint(lre.GetPosition(i));
        }
        body = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        if (index < points.Length)
        {
            var VelocityVector = points[index] - transform.position;

            // Speed multiplies the gap to the target, so a 0.2 m gap at speed 30 gives 6 m/s.
            body.velocity = VelocityVector * speed;
            // With 25 points the steps aim at 0, 10 and 20, after which the last velocity remains.
            index += 10;
           
        }
    }
    private void OnCollisionEnter(Collision collision)
    {
        // Setting the index to the end makes the FixedUpdate check fail, so steering stops.
        index = points.Length;
        body.useGravity = true;
    }

}
}
