/*
 * Follows the shared UIHinge's current closest position. Each frame it copies that position, its
 * yaw, or both, as the two flags select.
 */
using UnityEngine;
using TiltFiveDemos;

public class UIHingeObserver : MonoBehaviour
{
    public UIHinge uiHinge;
    [SerializeField] private bool _moveToClosestPosition;
    [SerializeField] private bool _rotateToClosestPosition;
    private void Start()
    {
        uiHinge = UIHinge.Instance;
    }
    private void Update()
    {
        if (uiHinge)
        {
            Vector3 rotation = transform.localRotation.eulerAngles;
            // Only the yaw comes from the hinge. The x and z Euler angles keep this object's own
            // values.
            rotation.y = uiHinge.currentClosestPosition.localRotation.eulerAngles.y;


            if (_moveToClosestPosition)
            {
                transform.position = uiHinge.currentClosestPosition.position;
            }

            if (_rotateToClosestPosition)
            {
                transform.localRotation = Quaternion.Euler(rotation);
            }            
        }
        else
        {
            // While no instance exists yet, the lookup is repeated every frame until one appears.
            uiHinge = UIHinge.Instance;
        }
    }
}
