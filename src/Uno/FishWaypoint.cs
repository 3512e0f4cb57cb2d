/*
 * Describes a box region, taken from its own position and scale, that fish steer through. The
 * object is switched off in Awake, but its transform still supplies the box: random points inside
 * it, a random start height and a reach test along x.
 */
using UnityEngine;

namespace Uno
{
    public class FishWaypoint : MonoBehaviour
    {
        [SerializeField]
        private bool m_killFishHere = false;

        private void Awake()
        {
            // Deactivated to hide it; the transform values read by the other methods remain
            // readable.
            gameObject.SetActive(false);
        }

        public bool KillFishIfHere()
        {
            return m_killFishHere;
        }

        public float GetInitialY()
        {
            //get my half space
            Vector3 possibleSpace = transform.localScale;
            // The box uses half the scale: localScale (4, 2, 6) gives x within ±2, y within ±1 and
            // z within ±3 around the world position.
            possibleSpace.Scale(new Vector3(0.5f, 0.5f, 0.5f));

            float randomY = UnityEngine.Random.Range(-possibleSpace.y, possibleSpace.y);
            return randomY;
        }

        public Vector3 GetPointInWaypoint()
        {
            //get my half space
            Vector3 possibleSpace = transform.localScale;
            possibleSpace.Scale(new Vector3(0.5f, 0.5f, 0.5f));

            float randomX = UnityEngine.Random.Range(-possibleSpace.x, possibleSpace.x);
            float randomY = UnityEngine.Random.Range(-possibleSpace.y, possibleSpace.y);
            float randomZ = UnityEngine.Random.Range(-possibleSpace.z, possibleSpace.z);

            Vector3 finalPoint = transform.position;
            finalPoint.x += randomX;
            finalPoint.y += randomY;
            finalPoint.z += randomZ;

            return finalPoint;
        }

        public bool ReachedMe(Transform _fish)
        {
            // Only the x distance is tested, against half of the larger of |x| and |z| scale. With
            // scale (4, 2, 6), a fish within 3 units on x counts as arrived whatever its y and z.
            return Mathf.Abs(_fish.position.x - transform.position.x) < WaypointRadius();
        }

        private float WaypointRadius()
        {
            Vector3 possibleSpace = transform.localScale;

            if( Mathf.Abs(possibleSpace.x) > Mathf.Abs(possibleSpace.z))
            {
                return (Mathf.Abs(possibleSpace.x) * 0.5f);
            }

            return (Mathf.Abs(possibleSpace.z) * 0.5f);
        }
    }
}
