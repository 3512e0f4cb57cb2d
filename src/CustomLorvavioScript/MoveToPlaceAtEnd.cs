#region USINGS
using UnityEngine;
using Uno;
using DG.Tweening;
#endregion USINGS


namespace CustomLorvavioScript {

    // Moves an obect to target a set place at end, sets it to specific place at end, then sets it to be operated by other system;
    public class MoveToPlaceAtEnd : MonoBehaviour
    {
        public float timer = 1f;
        public Vector3 FinalRotation = new Vector3(0, -180, 0);
        public Vector3 ChangeScaleVector = new Vector3(1, 1, 1);
        public Vector3 destination;

        public Transform parentReference;
        public bool ChangeScale;

        private void Start()
        {
            // Subscribed in Start, so an object that never starts never reacts to ExitGame.
            SignalManager.Instance.SubscribeToSignal("ExitGame", MoveToPlace);
        }

        private void OnDestroy()
        {
            SignalManager.Instance.UnsubscribeToSignal("ExitGame", MoveToPlace);
        }

        // Moves
        void MoveToPlace()
        {
            // Reparenting first makes destination, rotation and scale relative to parentReference.
            transform.parent = parentReference;
            transform.DOLocalMove(destination, timer);
            // RotateMode.Fast takes the shortest path, so -180 and 180 may rotate either way.
            transform.DOLocalRotate(FinalRotation, timer, RotateMode.Fast);
            if (ChangeScale == true)
                transform.DOScale(ChangeScaleVector, timer);
        }
    }
}
