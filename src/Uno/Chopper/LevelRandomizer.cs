/*
 * Shuffles the level layout once on Start. It collects the children of the two marker parents,
 * then moves each child of the cluster and expendable parents onto a randomly chosen marker. Outer
 * clusters take the marker's rotation. Inner clusters and expendables keep their x and y angles
 * and get a random z angle.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Uno.Chopper
{
    public class LevelRandomizer : MonoBehaviour
    {
        [SerializeField]
        protected Transform m_OuterClustersParent;

        [SerializeField]
        protected Transform m_InnerClustersParent;

        [SerializeField]
        protected Transform m_ExpendablesParent;

        [SerializeField]
        protected Transform m_OuterMarkersParent;

        [SerializeField]
        protected Transform m_InnerMarkersParent;

        List<Transform> OuterMarkers = new List<Transform>();
        List<Transform> InnerMarkers = new List<Transform>();

        void Start()
        {
            WriteLists();
            PopulateWorld();
        }


        void PopulateWorld()
        {
            ProcessObjects(OuterMarkers, m_OuterClustersParent, false);
            ProcessObjects(InnerMarkers, m_InnerClustersParent, true);
            // Expendables draw from the same inner marker list after the inner clusters, and each
            // used marker is removed. No two objects therefore share a marker, and InnerMarkers
            // must hold at least as many markers as inner clusters and expendables together.
            ProcessObjects(InnerMarkers, m_ExpendablesParent, true);
        }

        void ProcessObjects(List<Transform> list, Transform clusterParent, bool randRot)
        {
            foreach (Transform cluster in clusterParent)
            {
                int index = Random.Range(0, list.Count);
                Transform markerTransform = list[index];
                cluster.position = markerTransform.position;

                if (randRot)
                {
                    Vector3 angles = cluster.eulerAngles;
                    angles.z = Random.Range(0.0f, 360.0f);
                    cluster.eulerAngles = angles;
                }
                else
                {
                    cluster.rotation = markerTransform.rotation;
                }

                list.Remove(markerTransform);
            }
        }



        void WriteLists()
        {

            foreach (Transform child in m_OuterMarkersParent)
            {
                OuterMarkers.Add(child);
            }

            foreach (Transform child in m_InnerMarkersParent)
            {
                InnerMarkers.Add(child);
            }
        }



    }

}
