using UnityEngine;

//this script will move material's texture offset, creating UV Scrolling effect
public class CastARUVScroller : MonoBehaviour
{
    //speed to scroller in UV axis
    //set them to Inspector
    public float UScrollSpeed;
    public float VScrollSpeed;

    //renderer component for accessing material
    [SerializeField]
    private Renderer m_renderer;

    //material index if renderer component has more than 1 material
    [SerializeField]
    private int m_materialIndex;

    //as performance tip, cache new value into Vector2 instead of calling new Vector2();
    private Vector2 m_cachedOffset;

    private void Update()
    {
        if (m_renderer != null)
        {
            //move offset
            m_cachedOffset.x = Time.time * UScrollSpeed % 1;
            // Wrapping with % 1 keeps each offset within (-1, 1); at 2.5 s and speed 0.6, 1.5
            // becomes 0.5.
            m_cachedOffset.y = Time.time * VScrollSpeed % 1;

            // m_materialIndex must be below the material count, or this throws.
            m_renderer.materials[m_materialIndex].SetTextureOffset("_MainTex", m_cachedOffset);
        }
    }
}
