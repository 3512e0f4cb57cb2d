/*
 * Gives a tile a short wobble. Start records the tile's starting Euler angles, and ShakeTile runs
 * a tween sequence around them. It doesn't start if a shake is already running or a BombTarget
 * sits under the tile.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Uno;

namespace CopterCapture
{
public class Tile : MonoBehaviour
{
    #region Variables   
    private bool m_TileIsShaking = false;
    private float x;
    private float y;
    private float z;

    #endregion

    #region Methods
    
    // Start is called before the first frame update
    public void Start()
    {
        x = transform.rotation.eulerAngles.x;
        y = transform.rotation.eulerAngles.y;
        z = transform.rotation.eulerAngles.z;
    }

    public void ShakeTile()
    {
        if (!m_TileIsShaking && gameObject.GetComponentInChildren<BombTarget>() == null)
        {
            StartCoroutine(cShakeTile());
        }
    }
    
    /// <summary>
    /// After a 0.1 s lead-in, four 0.2 s tweens tilt x by +20, tilt z by -20, untilt x, then
    /// return, about 0.9 s in all. The final assignment leaves the tile exactly at its recorded
    /// angles.
    /// </summary>
    private IEnumerator cShakeTile()
    {
        yield return new WaitForSeconds(0.1f);
        m_TileIsShaking = true;
        yield return null;
        transform.DORotate(new Vector3(x + 20, y, z), 0.2f);
        yield return new WaitForSeconds(0.2f);
        transform.DORotate(new Vector3(x + 20, y, z-20), 0.2f);
        yield return new WaitForSeconds(0.2f);
        transform.DORotate(new Vector3(x, y, z-20), 0.2f);
        yield return new WaitForSeconds(0.2f);
        transform.DORotate(new Vector3(x, y, z), 0.2f);
        yield return new WaitForSeconds(0.2f);
        transform.rotation = Quaternion.Euler(x, y, z);
        m_TileIsShaking = false;

    }

    #endregion
}
}
