using UnityEngine;

/// <summary>
/// Gives each confetti piece one random colour from the list when it wakes.
/// </summary>
public class Confetti : MonoBehaviour
{
	public Color[] m_ColorList;	

	void Awake()
	{
		// Random.Range with ints excludes the upper bound, so every index stays valid.
		GetComponent<Renderer>().material.color = m_ColorList[ Random.Range(0, m_ColorList.Length ) ];
	}

	// Use this for initialization
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
}
