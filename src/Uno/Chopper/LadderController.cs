/*
 * Hands out the chopper's ladder attach points to picked-up pops. GetPoint takes a random unused
 * point, removes it and records the pop, so each point serves one pop. DropOff destroys every
 * recorded pop after one second and restores the full point list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Uno.Chopper
{

    public class LadderController : MonoBehaviour
    {
        [SerializeField] protected List<Transform> AttachPoints;

        protected List<Transform> AvailablePoints;
        public List<GameObject> ConnectedPops = new List<GameObject>();
        protected int m_CurrentIndex;
        protected Transform m_AttachPoint;

        /// <summary>
        /// AvailablePoints is created here, so GetPoint must not be called before Start.
        /// </summary>
        private void Start()
        {
            AvailablePoints = new List<Transform>(AttachPoints);
            print(AvailablePoints.Count);
        }

        public Transform GetPoint(GameObject pop)
        {
            PickAttachPoint();
            ConnectedPops.Add(pop);
            return m_AttachPoint;
        }

        public void DropOff()
        {
            for (int i = ConnectedPops.Count - 1; i >= 0; i--)
            {
                Destroy(ConnectedPops[i], 1);
                ConnectedPops.RemoveAt(i);
                m_CurrentIndex -= 1;
            }
            ResetList();
        }

        public void EndGameEvent()
        {
            StartCoroutine(cEndGameEvent());
        }

        IEnumerator cEndGameEvent()
        {
            for (int i = 0; i < ConnectedPops.Count; i++)
            {
                yield return new WaitForSeconds(0.25f);
            }
        }

        private void PickAttachPoint()
        {
            // Callers may request at most AttachPoints.Count points between resets; once the list
            // is empty there is nothing left to index.
            int index = Random.Range(0, AvailablePoints.Count);
            m_AttachPoint = AvailablePoints[index];
            AvailablePoints.Remove(m_AttachPoint);

        }

        public void ResetList()
        {
            AvailablePoints.Clear();
            AvailablePoints = new List<Transform>(AttachPoints);
        }
    }
}
