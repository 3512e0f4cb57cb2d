/*
 * At Start, gives this renderer's material the texture for its PlayerIndexer index, taken from the
 * scene's PlayerManager_Marbles.
 */
using UnityEngine;

public class SetMeshTexture : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		var mgr = FindObjectOfType<PlayerManager_Marbles>();
		var idx = GetComponent<PlayerIndexer>().m_Index;
		
		// Renderer.material gives this renderer its own material instance, so other renderers
		// sharing the material are unchanged.
		GetComponent<Renderer>().material.SetTexture("_MainTex", mgr.m_PlayerTextures[idx]);
	}
}
