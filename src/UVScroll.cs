using UnityEngine;

/// <summary>
/// Scrolls a material texture offset at a steady rate per second.
/// </summary>
public class UVScroll : MonoBehaviour
{
    [Tooltip("The texture we want to scroll.")]
    [SerializeField]
    private string m_textureName = "_MainTex";

    [Tooltip("The speed of the texture scroll.")]
    [SerializeField]
    private Vector2 m_rate = Vector2.zero;
    private Vector2 m_offset = Vector2.zero;

    private Material m_material;

    public Vector2 rate
    {
        get { return m_rate; }
        set { m_rate = value; }
    }

    public float x
    {
        get { return m_rate.x; }
        set { m_rate.x = value; }
    }

    public float y
    {
        get { return m_rate.y; }
        set { m_rate.y = value; }
    }

    /// <summary>
    /// Grabs a reference to the material and the offset value.
    /// </summary>
    void Awake()
    {
        // Reading material gives this renderer its own material instance, so the scroll does not
        // affect other objects sharing it.
        m_material = GetComponent<Renderer>().material;
        m_offset = m_material.GetTextureOffset(m_textureName);
    }

    /// <summary>
    /// Do the scroll effect. Called once per frame.
    /// </summary>
    void Update()
    {
        // Calculate the new offset.
        m_offset.x = (m_offset.x + (m_rate.x * Time.deltaTime)) % 1.0f;
        m_offset.y = (m_offset.y + (m_rate.y * Time.deltaTime)) % 1.0f;

        // Set the new offset.
        m_material.SetTextureOffset(m_textureName, m_offset);
    }
}
