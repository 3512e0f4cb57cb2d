/*
 * Declares a nested eState enum with four values: idle, active, done and inactive.
 */
using UnityEngine;

public class GameObjectActionPlayer : MonoBehaviour
{
    public enum eState
	{
        IDLE,
        ACTIVE,
        DONE,
        INACTIVE
	}

}

// eof
