/*
 * Turns a 2D input direction by quarter turns so that it matches whichever of _positions lies
 * nearest the camera on the horizontal plane.
 */
using UnityEngine;
using TiltFiveDemos;

public class ControlRotationHinge : MonoBehaviour
{
    [SerializeField] private Transform _cameraTransform;
    [SerializeField] private Transform[] _positions;

    private int _selectedPosition;

    /// <summary>
    /// Returns the squared distance on the x–z plane and ignores height. Comparing squared values
    /// picks the same nearest point as comparing true distances would.
    /// </summary>
    public float Distance(Vector3 origin, Vector3 destiny)
    {
        float deltaX = destiny.x - origin.x;
        float deltaZ = destiny.z - origin.z;
        
        return (deltaZ * deltaZ) + (deltaX * deltaX);
    }

    public Vector2 TransformRotation(Vector2 direction)
    {
        _selectedPosition = 0;
        // _positions must hold at least one entry. On a tie, the lower index is kept.
        float minimumDistance = Distance(_positions[0].position, _cameraTransform.position);

        float distance;
        for (int i = 1; i < _positions.Length; i++)
        {
            distance = Distance(_positions[i].position, _cameraTransform.position);

            if(distance < minimumDistance)
            {
                minimumDistance = distance;
                _selectedPosition = i;
            }
        }

        // Index 0, or any index past 3, leaves the vector unchanged. For (1, 0), case 1 gives (0,
        // 1), case 2 gives (-1, 0) and case 3 gives (0, -1).
        switch (_selectedPosition)
        {
            case 1:
                direction = new Vector2(-direction.y, direction.x);
                break;
            case 2:
                direction *= -1;
                break;
            case 3:
                direction = -new Vector2(-direction.y, direction.x);
                break;
        }

        return direction;
    }
}
