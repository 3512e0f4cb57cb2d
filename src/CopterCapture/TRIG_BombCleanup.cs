/*
 * Destroys any object with a Bomb component that enters this trigger; everything else passes
 * through.
 */
using UnityEngine;

namespace CopterCapture
{
public class TRIG_BombCleanup : MonoBehaviour
{
    #region Variables   
    #endregion

    #region Methods
    private void OnTriggerEnter(Collider col)
    {
        if (col.GetComponent<Bomb>() != null)
        {
            Destroy(col.gameObject);
        }
    }
    #endregion
}
}
