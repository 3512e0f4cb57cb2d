/*
 * Holds world-scale and camera settings in serialized fields and draws an editor gizmo outlining
 * the board.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Uno
{
public class Configuration : MonoBehaviour
{
  [SerializeField] private float         m_WorldScale;
  [SerializeField] private bool          m_ApplyToWand = false;
  [SerializeField] private Transform     m_CameraFollowTransform = null;
  [SerializeField] private bool          m_UseFollowTransform = false;
  [SerializeField] private bool          m_BoardDebug = false;

  private float                          m_WorldScaleStart;
  private float                          m_WandWorldScaleStart;
  private Transform                      m_CameraTransformStart = null;
  private Transform                      m_CameraFollowTransformStart = null;
  private bool                           m_UseCameraFollowStart = false;

  void OnDrawGizmosSelected()
  {
    DrawBoard();
  }

  void OnDrawGizmos()
  {
    // Unselected objects draw the outline only when m_BoardDebug is set; OnDrawGizmosSelected
    // draws it regardless.
    if ( m_BoardDebug )
      DrawBoard();
  }

  void DrawBoard()
  {
    // The outline is 0.8 by 0.01 by 0.8 divided by m_WorldScale, so a scale of 2 draws a 0.4 by
    // 0.005 by 0.4 box at this object's position.
    Vector3 vBoardScale = new Vector3( 0.8f, 0.01f, 0.8f );
    Gizmos.color = Color.cyan;
    Gizmos.DrawWireCube( transform.position, vBoardScale / m_WorldScale );
  }

  private IEnumerator Start()
  {
    yield return null;
  }

  void OnDestroy()
  {
  }
}
}
