// Stand-in for UnityEngine.EventSystems.UIBehaviour (base MonoBehaviour of all UI components): IsActive,
// IsDestroyed and overridable script messages (the loop calls them like any script's).
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        public virtual bool IsActive() => isActiveAndEnabled;
        public bool IsDestroyed() => this == null;
    }
}
