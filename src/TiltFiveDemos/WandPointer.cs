using UnityEngine;

namespace TiltFiveDemos
{
/// <summary>
/// Draws the wand's pointer as a thrown arc: points follow a launch from the wand along its aim
/// under gravity until the arc meets a collider or drops below the board. Positions are written
/// relative to the line's own position; pointsFilled tells how many are in use.
/// </summary>
public class WandPointer : BaseDemoInput
{
    public LineRenderer line;
    public Transform aim;
    public int maxPoints = 100;
    public float launchSpeed = 4f;
    public float timeStep = 0.02f;
    public float floorHeight = 0f;
    public int pointsFilled;

    void Start()
    {
        if (line == null)
        {
            line = GetComponent<LineRenderer>();
        }
        if (aim == null)
        {
            aim = transform;
        }
    }

    void Update()
    {
        if (!_active || line == null)
        {
            return;
        }

        Vector3 origin = aim.position;
        Vector3 velocity = aim.forward * launchSpeed;
        Vector3 previous = origin;
        line.positionCount = maxPoints;
        pointsFilled = 0;

        for (int i = 0; i < maxPoints; i++)
        {
            float t = i * timeStep;
            Vector3 point = origin + velocity * t + 0.5f * Physics.gravity * t * t;
            RaycastHit hit;
            bool stop = false;
            if (i > 0 && Physics.Linecast(previous, point, out hit))
            {
                point = hit.point;
                stop = true;
            }
            else if (point.y < floorHeight)
            {
                point.y = floorHeight;
                stop = true;
            }

            line.SetPosition(i, point - line.transform.position);
            pointsFilled = i + 1;
            previous = point;

            if (stop)
            {
                break;
            }
        }

        for (int i = pointsFilled; i < maxPoints; i++)
        {
            line.SetPosition(i, previous - line.transform.position);
        }
    }
}
}
