using UnityEngine;

namespace CustomLorvavioScript {
    /// <summary>
    /// Simulates scrolling of the texture over a set speed along the assigned axes.
    /// </summary>
    public class ScrollingTexture : MonoBehaviour {
        public float scrollSpeed0 = 0.9f;
        public float scrollSpeed1 = 0.9f; 

        Material newMat;
        void Start() {
            // Renderer.material gives this renderer its own material instance, so other objects
            // sharing the asset keep scrolling independently.
            newMat = GetComponent<Renderer>().material;
        }

        Vector2 tempVector;
        private void FixedUpdate() {
            // Offset grows with absolute time, e.g. at 2 s and speed 0.9 it is 1.8, which wraps
            // like 0.8 on a repeating texture.
            tempVector.x = Time.time * scrollSpeed0;
            tempVector.y = Time.time * scrollSpeed1;
            newMat.SetTextureOffset("_MainTex", tempVector);
        }
    }
}
