/*
 * Shows a digit by swapping the renderer's main texture for one loaded from Resources by name,
 * tinted with color.
 */
using UnityEngine;
using System.Collections.Generic;

public class Digit : MonoBehaviour
{
    Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();
    public Color color { get; set; }

    void Awake()
    {
        color = Color.white; // set defaults here
    }

    void Start()
    {
        // cache all textures on start to avoid continuous polling
        Texture[] numbers = Resources.LoadAll<Texture>("Game/Textures/Digits");
        for (int i = 0; i < numbers.Length; ++i)
        {
            // A later texture with a duplicate name overwrites the earlier one.
            m_textures[numbers[i].name] = numbers[i];
        }
    }

    void SetTexture(string textureName)
    {
        // Throws KeyNotFoundException when no loaded texture has this name; Display(12) needs a
        // texture named "12".
        GetComponent<Renderer>().material.mainTexture = m_textures[textureName];
        GetComponent<Renderer>().material.color = color;
    }

    public void Display(int value)
    {
        SetTexture(value.ToString());
    }

    public void Display(string value)
    {
        SetTexture(value);
    }
}
