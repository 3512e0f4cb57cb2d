/*
 * Holds one menu item's state and events: enabledItem, showPlayButton and UnityEvents for
 * selected, deselected and confirmed. Selecting invokes its event and tweens gameName back to the
 * scale recorded in Awake, deselecting shrinks gameName to zero, and confirming fires only for
 * enabled items.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace CustomLorvavioScript
{
    public class SelectableElement : MonoBehaviour
    {
        public bool enabledItem = true;

        public UnityEvent selectedItem;
        public UnityEvent deSelectedItem;
        public UnityEvent confirmItem;

        public bool showPlayButton = true;

        public Transform gameName;

        private Vector3 originalSize;

        private void Awake()
        {
            // Each item starts in its deselected state. The name's scale is recorded here so
            // SelectedItem can restore it after DeSelectedItem shrinks it to zero.
            deSelectedItem?.Invoke();

            originalSize = gameName.localScale;
        }

        public void SelectedItem(float timer)
        {
            selectedItem?.Invoke();

            gameName.DOScale(originalSize, timer);
        }

        public void DeSelectedItem(float timer)
        {
            deSelectedItem?.Invoke();

            gameName.DOScale(Vector3.zero, timer);
        }

        public void ConfirmItem()
        {
            // Disabled items swallow the confirm, so their confirmItem listeners never run.
            if (enabledItem)
            {
                confirmItem?.Invoke();
            }
        }
    }
}
