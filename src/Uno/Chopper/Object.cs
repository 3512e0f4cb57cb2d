/*
 * Shared lifecycle state for game objects. Start resets state to INACTIVE, Entity moves it to
 * ACTIVE, and DeathEvent marks it DESTROYED. The DeathEvent overrides call this base first, so the
 * state is set before their own work.
 */
using UnityEngine;

namespace Uno.Chopper
{
    // base game object class that has common game object functionality
    public abstract class Object : MonoBehaviour
    {
        public enum eState
        {
            INACTIVE,
            ACTIVE,
            DESTROYED
        }

        public eState state { get; set; }

        protected virtual void Start()
        {
            state = eState.INACTIVE;
        }

        protected virtual void Update()
        {
        }

        public virtual void DeathEvent()
        {
            state = eState.DESTROYED;
        }
    }
}
