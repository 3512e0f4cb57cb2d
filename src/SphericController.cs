/*
 * Moves the object over a sphere using the keyboard. A and D turn the heading angle, and W and S
 * rotate the accumulated rotation about the axis at right angles to that heading. Unless IsFlying
 * is set, Update then places the object at radius from its parent's origin along rotation and
 * turns it to face the heading. An AnimController must be on the same object.
 */
using TheDrop;
using UnityEngine;

public class SphericController : MonoBehaviour
{
    public bool IsFlying { get; set; }

    public float radius = 0.6f;

    public float translateSpeed = 180f;

    public float rotateSpeed    = 360f;

    [SerializeField]
    private float angle;

    [SerializeField]
    Vector3 direction = Vector3.one;

    [SerializeField]
    Quaternion rotation = Quaternion.identity;

    void Start()
    {
        SetRotation(transform.position);
    }

    void Update()
    {
        // The heading is a unit vector in the XY plane: angle 0 gives (0,1,0) and angle π/2 gives
        // (1,0,0).
        direction = new Vector3(Mathf.Sin(angle), Mathf.Cos(angle));

        Debug.DrawLine(Vector3.zero, direction * 10, Color.green, 2f);

        // Idle is set first each frame; Translate switches to Walk later in the same frame while W
        // or S is held.
        GetComponent<AnimController>().SetAnim("Idle");

        if (Input.GetKey(KeyCode.A))
        {
            Rotate(rotateSpeed);
        }
        if (Input.GetKey(KeyCode.D))
        {
            Rotate(-rotateSpeed);
        }

        if (Input.GetKey(KeyCode.W))
        {
            Translate(0, -translateSpeed);
        }
        if (Input.GetKey(KeyCode.S))
        {
            Translate(0, translateSpeed);
        }

        if (!IsFlying)
        {
            UpdatePositionRotation();
        }
    }

    private void Rotate(float amount)
    {
        // rotateSpeed is in degrees per second: at 360 and 60 frames per second, angle grows by
        // about 0.105 rad (6°) per frame.
        angle += amount * Mathf.Deg2Rad * Time.deltaTime;
    }

    public void Translate(float x, float y)
    {
        // The heading turned 90° in the XY plane, e.g. (0,1,0) gives (-1,0,0); rotating about it
        // moves the object along the heading.
        Vector3 right = new Vector3(-direction.y, direction.x);

        Debug.DrawLine(Vector3.zero, right * 10, Color.red, 2f);

        Quaternion xquat = Quaternion.AngleAxis(y * Time.deltaTime, right);
        Quaternion yquat = Quaternion.AngleAxis(x * Time.deltaTime, direction);

        // Right-multiplying applies the step in rotation's own frame, so steps add up across
        // frames.
        rotation *= (yquat * xquat);
        
        Debug.Log(" rotation  =" + rotation.eulerAngles);

        GetComponent<AnimController>().SetAnim("Walk");
    }

    void UpdatePositionRotation()
    {
        transform.localPosition = rotation * Vector3.forward * radius;

        transform.rotation = rotation * Quaternion.LookRotation(direction, Vector3.forward);
    }

    public void SetRotation(Vector3 i_point)
    {
        direction = new Vector3(Mathf.Sin(angle), Mathf.Cos(angle));

        Vector3 right  = new Vector3(-direction.y, direction.x);
        Quaternion xquat = Quaternion.AngleAxis(i_point.y * Time.deltaTime, right);
        Quaternion yquat = Quaternion.AngleAxis(i_point.x * Time.deltaTime, direction);
        // The point's x and y are used as angles, scaled by the frame time, about the heading and
        // its right axis.
        rotation *= (yquat * xquat);
    }
}
