// Stand-in for UnityEngine.XR.WSA (Unity engine, Windows Mixed Reality): WorldAnchor as a plain component that is
// never located (there is no spatial device here); src only imports the namespace.
using System;

namespace UnityEngine.XR.WSA
{
    public sealed class WorldAnchor : Component
    {
        public delegate void OnTrackingChangedDelegate(WorldAnchor worldAnchor, bool located);
        public event OnTrackingChangedDelegate OnTrackingChanged;
        internal void RaiseTrackingChanged(bool located) { OnTrackingChanged?.Invoke(this, located); }
    }
}
