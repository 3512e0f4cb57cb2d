/*
 * Hands out navigation points, the children of this object, while keeping each point's occupancy
 * at two or fewer. RemoveNavPoints reads a wave's manifest entry to fill either an allow list
 * (used when the wave has limited tiles) or a block list of tile indices, and GetNavPoint draws
 * from the matching list. Callers release a point through RemoveOccupiedPoint. ResetList is needed
 * before each RemoveNavPoints call, because that method only appends.
 */
namespace CopterCapture
{
    using System;
    using System.Collections.Generic;
    using MixCast;
    using MixCast.Extensions;
    using MixCast.Core;
    using DG.Tweening;
    using Uno;
    using UnityEngine;

    public class NavController : MonoBehaviour
    {
        protected List<int> RemovedNavPoints = new List<int>();
        protected List<int> LimitedTilePoints = new List<int>();
        protected List<Transform> NavPoints = new List<Transform>();
        protected WaveManifest m_WaveManifest;

        protected bool m_LimitedTiles = false;

        //Keep track of the tiles
        protected Dictionary<Transform, int> m_OccupiedBlocks = new Dictionary<Transform, int>();

        private void Start()
        {
            foreach (Transform child in this.transform)
            {
                NavPoints.Add(child);
                m_OccupiedBlocks.Add(child, 0);
            }
        }

        public void SetWaveManifest(WaveManifest i_Manifest)
        {
            m_WaveManifest = i_Manifest;
        }

        public void ResetList()
        {
            RemovedNavPoints.Clear();
            LimitedTilePoints.Clear();
        }

        public void RemoveNavPoints(int wave)
        {
            m_LimitedTiles = m_WaveManifest.Waves[wave].LimitedTiles;

            // Nav positions and tile indices are both indices into NavPoints, in child order.
            for (int i = 0; i < m_WaveManifest.Waves[wave].NavPositions.Count; ++i)
            {
                int pos = m_WaveManifest.Waves[wave].NavPositions[i];
                LimitedTilePoints.Add(pos);
            }

            for (int i = 0; i < m_WaveManifest.Waves[wave].TileSctructs.Length; ++i)
            {
                int tileIndex = m_WaveManifest.Waves[wave].TileSctructs[i].m_TileIndex;
                RemovedNavPoints.Add(tileIndex);
            }
        }

        public Transform GetNavPoint()
        {
            if (m_LimitedTiles)
            {
                //This should always have some pos free
                Transform navpoint;
                do
                {
                    // Only listed positions are drawn. A point already holding 2 is redrawn until
                    // one with room is found.
                    navpoint = NavPoints[LimitedTilePoints[UnityEngine.Random.Range(0, LimitedTilePoints.Count)]];
                } while (m_OccupiedBlocks[navpoint] >= 2);
                m_OccupiedBlocks[navpoint] += 1;
                return navpoint;
            }
            else
            {
                int rdm;

                do
                {
                    rdm = UnityEngine.Random.Range(0, NavPoints.Count);

                    //Hard Limit that index value, forward or going up 
                    while (RemovedNavPoints.Contains(rdm))
                    {
                        if (rdm < NavPoints.Count - 1)
                            ++rdm;
                        else
                            rdm = 0;
                    }
                } while (m_OccupiedBlocks[NavPoints[rdm]] >= 2);


                var navPoint = NavPoints[rdm];
                m_OccupiedBlocks[navPoint] += 1;
                return navPoint;
            }
        }

        public void RemoveOccupiedPoint(Transform i_Transform)
        {
            // A null transform is ignored. Any other transform must be a key in m_OccupiedBlocks,
            // or the dictionary lookup throws.
            if (i_Transform != null)
                m_OccupiedBlocks[i_Transform] -= 1;
        }

        public int NumberOccupiedOnTile(Transform i_Transform)
        {
            return m_OccupiedBlocks[i_Transform];
        }
    }
}
