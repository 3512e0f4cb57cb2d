using TiltFiveDemos;
using UnityEngine;

// Places the object on the pointer arc at a percentage of its length and faces it along the arc.
public class PhotoFollowArc : MonoBehaviour
{
    public WandPointer arc;
    public int point;

    void Update()
    {
        // Point is a percentage measured back from the arc's end. With 40 points filled and point
        // 25, the index is 30.
        int index = Mathf.RoundToInt(arc.pointsFilled * ((100f - point) / 100f));
        LineRenderer line = arc.line;

        // The index must exceed 10 so the sample 10 steps back exists. Line positions are offset
        // by the line's own position.
        if (index > 10)
        {
            Vector3 behind = line.GetPosition(index - 10);
            Vector3 ahead = line.GetPosition(index);

            transform.position = behind + line.transform.position;
            transform.LookAt(ahead + line.transform.position);
        }
    }
}
