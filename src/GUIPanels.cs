using UnityEngine;

/// <summary>
/// Switches between the scene's GUI panels: Activate shows the named panel and hides the others;
/// an empty name hides them all.
/// </summary>
public class GUIPanels : MonoBehaviour
{
    public GameObject[] m_Panels;

    private static GUIPanels s_Instance;

    void Awake()
    {
        s_Instance = this;
    }

    void OnDestroy()
    {
        if (s_Instance == this)
        {
            s_Instance = null;
        }
    }

    public static void Activate(string name)
    {
        if (s_Instance == null)
        {
            return;
        }
        foreach (GameObject panel in s_Instance.m_Panels)
        {
            panel.SetActive(name != "" && panel.name == name);
        }
    }
}
