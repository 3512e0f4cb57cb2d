/*
 * Holds a label, an image and a frame renderer; it has no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Uno
{
    public class GreenRoomCell : MonoBehaviour {

        public TextMeshProUGUI m_Label;
        public Image m_Image;

        public Renderer m_FrameRenderer;
    }
}
