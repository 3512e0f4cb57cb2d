using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Draws logs on screen.
/// </summary>
public class LogOverlay : MonoBehaviour
{
    /// <summary>
    /// Shows / hides this log overlay
    /// </summary>
    public bool m_Visible = true;

    /// <summary>
    /// The screen height percentage that the window uses.
    /// </summary>
    public float m_WindowSize = 0.25f;

    // Our log GUIContent collection.
    List<GUIContent> m_GUILog = new List<GUIContent>();

    // Our log type collection, matches m_GUILog
    List<LogType> m_GUILogType = new List<LogType>();

    // Need one for custom layouts
    GUIStyle m_LabelStyle;

    // the singleton instance of this object
    static LogOverlay s_Instance;

    /// <summary>
    /// Gets the singleton instance of the LogOverlay or creates a new instance if it doesn't exist.
    /// </summary>
    public static LogOverlay Instance
    {
        // Lookup order: the cached instance, then one found in the scene, then a new GameObject.
        // Awake is called by hand on a found or created object so the log callback is hooked
        // before the caller uses it.
        get
        {
            // If our singleton is null, attempt to find a reference in the scene.
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType<LogOverlay>();

                // When we find an object, make sure we call our awake right away to setup. 
                if(s_Instance != null)
                {
                    s_Instance.Awake();
                }
            }

            // If we still couldn't find one, create it.
            if (s_Instance == null)
            {
                s_Instance = new GameObject().AddComponent<LogOverlay>();

                // When we create an object, make sure we call our awake right away to setup. 
                if (s_Instance != null)
                {
                    s_Instance.Awake();
                }
            }

            // Return our singleton instance.
            return s_Instance;
        }
    }

    /// <summary>
    /// Unity built-in method called when the script instance is loaded.
    /// Sets us up to listen for new logs and setup our singleton.
    /// </summary>
    void Awake()
    {
        // Init our singleton if it's not there.
        if (s_Instance == null)
        {
            s_Instance = this;
        }

        // Only one log callback is held at a time, so this replaces any handler set earlier.
        // OnDisable sets it to null, so no handler gets logs after that until Awake is called
        // again.
        Application.RegisterLogCallback(HandleLog);
    }

    /// <summary>
    /// Unregisters our callback.
    /// </summary>
    void OnDisable()
    {
        Application.RegisterLogCallback(null);
    }

    /// <summary>
    /// This function is called when a log entry is added.
    /// </summary>
    /// <param name="logString">the message added to the log.</param>
    /// <param name="stackTrace">a stack trace, if one is available.</param>
    /// <param name="type">the severity of the log entry.</param>
    void HandleLog(string logString, string stackTrace, LogType type)
    {
        // The two lists are always appended together and never trimmed, so index i in m_GUILog
        // pairs with index i in m_GUILogType.
        m_GUILog.Add(new GUIContent(logString));
        m_GUILogType.Add(type);
    }
    
    /// <summary>
    /// This function is called for immediate mode GUI.
    /// Used here to draw log entry collection to screen.
    /// </summary>
    void OnGUI()
    {
        // The toggle is checked before the visibility test so the overlay can be shown again while
        // it is hidden.
        if (Event.current.keyCode == KeyCode.BackQuote && Event.current.type == EventType.KeyDown)
            m_Visible = !m_Visible;

        if (!m_Visible)
            return;

        if (m_GUILog.Count <= 0)
            return;

        // Labels use the full screen width, and heights come from wrapping text at that width.
        int screenWidth = Screen.width;
        float bottom = Screen.height;

        // Iterate backwards so the newest entries are drawn at the bottom of the screen.
        for (int i = m_GUILog.Count - 1; i > -1; i--)
        {
            // This is the wrapped height of the entry. Moving bottom up by it stacks entries
            // upward from the screen bottom.
            float h = GUI.skin.label.CalcHeight(m_GUILog[i], screenWidth);
            bottom -= h;
            // GUI.color is shared IMGUI state, so it is saved and restored around each label. Log
            // types not listed here, such as Assert, keep the previous colour.
            Color prev = GUI.color;
            switch (m_GUILogType[i])
            {
                case LogType.Log:
                    {
                        GUI.color = Color.white;
                    }
                    break;
                case LogType.Warning:
                    {
                        GUI.color = Color.yellow;
                    }
                    break;
                case LogType.Error:
                    {
                        GUI.color = Color.red;
                    }
                    break;
                case LogType.Exception:
                    {
                        GUI.color = Color.magenta;
                    }
                    break;
            }
            
            // The entry that crosses the window top is still drawn before the loop stops. For
            // example, with m_WindowSize 0.25 on a 1080-pixel screen, drawing stops once bottom is
            // above 810.
            GUI.Label(new Rect(0, bottom, screenWidth, h), m_GUILog[i]);
            GUI.color = prev;

            // Stop drawing if we reach the end of the allotted screen space.
            if (bottom < Screen.height * (1f - m_WindowSize))
                break;
        }
    }

    /// <summary>
    /// Set the visibility of the log overlay.
    /// Lazy approach to making life easy..
    /// </summary>
    public static void Visible(bool visible)
    {
        // This goes through Instance, so calling it creates an overlay if none exists.
        Instance.m_Visible = visible;
    }
}
