/*
 * Holds a player's zero-based index; -1 means it has not been assigned.
 */
using UnityEngine;

public class PlayerIndexer : MonoBehaviour
{
	public int m_Index = -1;

}
