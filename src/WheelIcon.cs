/*
 * Holds a sprite renderer and an integer value set in the inspector.
 */
using UnityEngine;

public class WheelIcon : MonoBehaviour
{
	public SpriteRenderer spriteRenderer;
	public int value;
}
