/*
 * Pairs a main TextMesh with a shadow TextMesh. Setting text writes the string to both, but the
 * shadow's copy has the six characters after each '#' replaced with zeros. Both setters mark the
 * nearest HUDLayers ancestor, found in Start, as dirty, and only do so when the value actually
 * changes.
 */
using UnityEngine;

public class TextMeshDropshadow : MonoBehaviour
{
    public TextMesh m_Text;
    public TextMesh m_DropShadow;

    HUDLayers hud;

    public string text
    {
        get {
            return m_Text.text; 
        }
        set {
            // Skipping unchanged values avoids marking the HUD dirty for nothing.
            if(m_Text.text != value)
            {
                m_Text.text = value;
                m_DropShadow.text = CleanseColorTags(value);
                
                if(hud != null)
                {
                    hud.Dirty();
                }

            }
        }
    }

    public Color color
    {
        get { 
            return m_Text.color;
        }
        set {
             // A color change updates only the main text; the shadow keeps its own color.
             if(value != m_Text.color)
            {
                m_Text.color = value;

                
                if(hud != null)
                {
                    hud.Dirty();
                }
            }
        }
    }

    string CleanseColorTags(string str)
    {
        char[] chars = str.ToCharArray();

        for(int ii = 0; ii < chars.Length; ++ii)
        {
            // Each '#' with at least six characters after it has those six replaced by '0', so
            // "<color=#ff7f00ff>" becomes "<color=#000000ff>" and the alpha is kept. A '#' in
            // ordinary text is changed the same way.
            if(chars[ii] == '#' && ii + 6 < chars.Length)
            {
                chars[ii + 1] = '0';
                chars[ii + 2] = '0';
                chars[ii + 3] = '0';
                chars[ii + 4] = '0';
                chars[ii + 5] = '0';
                chars[ii + 6] = '0';
            }
        }

        return new string(chars);
    }

    void Awake()
    {

    }

	// Use this for initialization
	void Start ()
	{
        // The search starts at this object. Until Start runs, or if no HUDLayers is found, hud is
        // null and the setters skip Dirty.
        for(Transform t = transform; t != null; t = t.parent)
        {
            hud = t.GetComponent<HUDLayers>();
            if(hud != null)
            {
                break;
            }
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void LateUpdate()
    {
    }

}
