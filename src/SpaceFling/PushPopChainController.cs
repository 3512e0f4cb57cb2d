/*
 * Hands out follower positions from m_PositionList by a shared index; ChainNewPushPop and
 * CalcFollowDistance both advance it, and ResetChain, called on landing, returns it to zero.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SpaceFling
{
  public class PushPopChainController : MonoBehaviour
  {
    private int m_DistanceMultiplier;

    [SerializeField]
    private List<Vector2> m_PositionList;

    public Vector2 ChainNewPushPop()
    {
      Vector2 position = m_PositionList[m_DistanceMultiplier];
      m_DistanceMultiplier++;
      return position;
    }

    public void DetachChain()
    {

    }

    public void ResetChain()
    {
      m_DistanceMultiplier = 0;
    }

    public int CalcFollowDistance()
    {
      m_DistanceMultiplier++;
      return m_DistanceMultiplier;
    }
  }
}
