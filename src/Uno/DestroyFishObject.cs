/*
 * Public hooks that destroy this object or play a named 3D one-shot sound at its transform.
 */
using UnityEngine;

namespace Uno
{
    public class DestroyFishObject : MonoBehaviour
    {
        public void DestroyMe()
        {
            Destroy(this.gameObject);
        }

        public void DoSoundFx(string _name)
        {
            AudioManager.Instance.PlaySound3DOneShot(_name, this.transform);
        }
    }
}
