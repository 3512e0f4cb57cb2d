/*
 * Redirects bombs: any collider with a BombMover entering the trigger gets its MovementVector
 * replaced by the inspector-set m_NewDirection.
 */
using UnityEngine;

namespace CopterCapture
{
public class TRIG_DirectionChange : MonoBehaviour
{
    #region Variables
    [SerializeField] protected Vector3 m_NewDirection;
    #endregion

    #region Methods
    private void OnTriggerEnter(Collider col)
    {
        if (col.GetComponent<BombMover>() != null)
        {
            col.GetComponent<BombMover>().MovementVector = m_NewDirection;
        }
    }
    #endregion
}
}
