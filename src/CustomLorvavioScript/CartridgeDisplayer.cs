/*
 * Swaps the material on one assigned renderer, so the object shows the look of the option passed
 * in.
 */
using UnityEngine;

namespace CustomLorvavioScript
{
    public class CartridgeDisplayer : MonoBehaviour
    {
        public Renderer myRenderer;

        public void ChangeOption(Material mat)
        {
            myRenderer.material = mat;
        }
    }
}
