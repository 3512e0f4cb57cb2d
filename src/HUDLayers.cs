/*
 * Shows one named HUD layer at a time and renders the HUD camera by hand. It renders once at
 * Start, then in LateUpdate only after a layer change or an outside Dirty call, and keeps the
 * camera disabled so it does not render every frame.
 */
using UnityEngine;

public class HUDLayers : MonoBehaviour
{
	public GameObject[] m_HUDLayers;
	public string m_DefaultEnable;

	bool m_Dirty = true;
	public void Dirty()
	{
		m_Dirty = true;
	}

	public Camera m_HudCamera;

	void Start()
	{
		m_HudCamera.Render();
		// Double sure it is turned off
		m_HudCamera.enabled = false;

		EnableLayer( m_DefaultEnable );
	}

	void LateUpdate()
	{
		if ( m_Dirty )
		{
			m_HudCamera.Render();
			m_HudCamera.enabled = false;
			m_Dirty = false;
		}
	}

	/// <summary>
	/// Activates every layer with that name, deactivates the rest, and returns whether any matched.
	/// </summary>
	public bool EnableLayer( string name )
	{
		bool didEnable = false;

		for ( int i = 0; i < m_HUDLayers.Length; ++i )
		{
			if ( m_HUDLayers[ i ] == null ) continue;

			if ( m_HUDLayers[ i ].name == name )
			{
				m_HUDLayers[ i ].SetActive( true );
				didEnable = true;

				m_Dirty = true;
			}
			else
			{
				m_HUDLayers[ i ].SetActive( false );
			}
		}

		return didEnable;
	}

	public bool DisableLayer( string name )
	{
		bool didDisable = false;

		for ( int i = 0; i < m_HUDLayers.Length; ++i )
		{
			if ( m_HUDLayers[ i ] == null ) continue;

			if ( m_HUDLayers[ i ].name == name )
			{
				m_HUDLayers[ i ].SetActive( false );
				didDisable = true;

				m_Dirty = true;
			}
		}

		return didDisable;
	}
}
