/*
 * Enables the first Camera found on this object or its children and disables all the others, so
 * one view is active at start. With no cameras it does nothing.
 */
using UnityEngine;

public class ScreenController : MonoBehaviour
{
    private Camera[] m_cameras;
    private int m_cameraIndex;

    void Start()
    {
        m_cameras = GetComponentsInChildren<Camera>();

        if (m_cameras.Length == 0)
        {
            return;
        }

        m_cameras[0].enabled = true;
        m_cameraIndex = 0;

		for (int i = 0; i < m_cameras.Length; i++)
		{
			if (i != m_cameraIndex)
			{
				m_cameras[i].enabled = false;
			}
		}
    }

    void Update()
    {
    }
}
