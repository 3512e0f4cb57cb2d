/*
 * Breaks a fish into physics debris as soon as it is instantiated. Awake flings each child that
 * has a rigidbody with a random horizontal impulse and spin, turns on gravity and arms any
 * DebrisSplasher with the splash prefab. It also shrinks every child over a second. The whole
 * object destroys itself two seconds later through Cleanup.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

namespace Uno
{
    public class FishExplodeController : MonoBehaviour
    {
        [SerializeField]
        private float ExplodeIntensity = 5f;
        [SerializeField]
        private float ExplodeMass = 0.1f;
        [SerializeField]
        private GameObject SplashBlueprint;

        private void Awake()
        {
            for (int child = 0; child < transform.childCount; ++child)
            {
                Transform t = transform.GetChild(child);
                Rigidbody r = t.GetComponent<Rigidbody>();

                if (r != null)
                {
                    Vector3 force = Vector3.zero;

                    // The impulse is horizontal only: each of x and z falls within plus or minus
                    // ExplodeIntensity, and any fall comes from gravity.
                    force.x = (Random.Range(-1f, 1f) * ExplodeIntensity);
                    force.y = 0;
                    force.z = (Random.Range(-1f, 1f) * ExplodeIntensity);
                    r.AddForce(force, ForceMode.Impulse);

                    Vector3 torque = Vector3.zero;
                    // The spin is only around the vertical axis, up to 720 in either direction.
                    torque.y = Random.Range(-720f, 720f);

                    r.AddTorque(torque);

                    r.mass = ExplodeMass;
                    r.useGravity = true;

                    DebrisSplasher db = t.GetComponent<DebrisSplasher>();
                    if(db)
                    {
                        db.SetupForSplash(SplashBlueprint);
                    }

                }

                // Children without a rigidbody shrink as well; only physics pieces are flung.
                t.DOScale(new Vector3(0.75f, 0.75f, 0.75f), 1f);
            }

            StartCoroutine(Cleanup());
        }

        IEnumerator Cleanup()
        {
            yield return new WaitForSeconds(2f);
            Destroy(this.gameObject);
        }

        /// <summary>
        /// Called by the creator right after instantiation, which comes after Awake has already
        /// started the shrink tweens.
        /// </summary>
        public void SetChildrenScale(Vector3 _scale)
        {
            for (int child = 0; child < transform.childCount; ++child)
            {
                transform.GetChild(child).localScale = _scale;
            }
        }
    }
}
