/*
 * Copies this TextMesh's text into a second TextMesh every frame, keeping a shadow copy in step.
 */
using UnityEngine;

namespace Framework
{
    [RequireComponent(typeof(TextMesh))]
    public class TextShadow : MonoBehaviour
    {
        TextMesh m_Text;
        TextMesh m_ShadowText;

        //---------------------------------------
        void Start()
        {
            m_Text = GetComponent<TextMesh>();
            // Index 1 because GetComponentsInChildren lists this object's own TextMesh first; with
            // fewer than two, this throws IndexOutOfRangeException.
            m_ShadowText = GetComponentsInChildren<TextMesh>()[1];
        }

        // Update is called once per frame
        void Update()
        {
            m_ShadowText.text = m_Text.text;
        }
    }
}
