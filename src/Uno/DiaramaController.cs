/*
 * Keeps the Diarama root pinned at the cast offset by writing it on wake and again every frame.
 * When "AttachHookToDiarama" is signalled, it reparents the hook under itself.
 */
using UnityEngine;
using Uno;

namespace Uno
{
    public class DiaramaController : MonoBehaviour
    {
        [SerializeField] private Vector3 m_editorOffset = new Vector3(0f, 0f, 0f);
        [SerializeField] private Vector3 m_castAROffset = new Vector3(0f, 0f, 0f);

        private void Awake()
        {
            this.transform.position = m_castAROffset;
            FishSignal.Instance.SubscribeToSignal<HookController>("AttachHookToDiarama", OnAttachHookToDiarama);
        }

        private void OnDestroy()
        {
            FishSignal.Instance.UnsubscribeToSignal<HookController>("AttachHookToDiarama", OnAttachHookToDiarama);
        }

        private void Update()
        {
            // Writing the position each frame overrides any other movement of this transform.
            this.transform.position = m_castAROffset;
        }

        private void OnSetupShell()
        {
        }

        public void OnStartGame()
        {
        }

        public void OnMoveDiarama(Vector3 _localPosition)
        {
        }

        private void OnAttachHookToDiarama(HookController _hook)
        {
            // Passing true keeps the hook's world pose unchanged while it becomes a child, so it
            // does not jump when it is attached.
            _hook.transform.SetParent(transform, true);
        }
    }
}
