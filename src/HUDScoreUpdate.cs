using UnityEngine;

/// <summary>
/// Shows this player's coin count in their colour, rewriting the text only when the count changes.
/// </summary>
public class HUDScoreUpdate : MonoBehaviour
{

	public TextMeshDropshadow text3d;
	int coins;

    void Awake()
	{
	}

	// Use this for initialization
	void Start()
	{
		// A player starting with zero coins gets no text until the count first changes.
		coins = 0;
	}

	// Update is called once per frame
	void Update()
	{
		//Get the player controller...
		if ( text3d == null ) return;

		PlayerController pc = PlayerController.Fetch( gameObject );
		if ( pc == null ) return;

		if ( coins != pc.m_Coins )
		{
			coins = pc.m_Coins;

			text3d.text = "Coins: " + pc.m_Coins.ToString();

			text3d.color = pc.m_PlayerColor;
		}
	}

	private void LateUpdate()
	{
	}
}
