/*
 * Keeps a player's view over that player's spawned avatar. It does this either by moving this
 * object, which carries the default Camera, or, when a TiltFive manager is in use, by moving the
 * current game board instead. Awake finds the owning PlayerController up the hierarchy. Update
 * caches the avatar's transform from that controller once it exists and places the view at the
 * avatar position plus m_Offset each frame. CameraToUse picks the mode, and GetCameraPosition and
 * GetCameraBasis report from that mode.
 */
using UnityEngine;

using TiltFive;

public class PlayerCamera : MonoBehaviour
{
	enum CameraType
	{
		None = -1,

		Default,
		TiltFive,
	}

	public PlayerController m_PlayerController;
	public Transform m_FollowObject;
	public Camera m_DefaultCamera;
	public Vector3 m_Offset;

	public TiltFiveManager m_TiltFiveManager;

	void Awake()
	{
		// The walk starts at this object itself and stops at the first PlayerController found; if
		// none is found, m_PlayerController stays null.
		for (Transform t = transform; t != null; t = t.parent)
		{
			m_PlayerController = t.GetComponent<PlayerController>();
			if (m_PlayerController != null)
				break;
		}
	}

	public Vector3 GetCameraPosition()
	{
		switch (CameraToUse())
		{
		case CameraType.Default:
			return m_DefaultCamera.transform.position;
		case CameraType.TiltFive:
			return m_TiltFiveManager.glassesSettings.headPoseCamera.transform.position;
		}
		// Only reached for CameraType.None.
		return Vector3.zero;
	}

	public void GetCameraBasis(out Vector3 origin, out Vector3 forward, out Vector3 up)
	{
		switch (CameraToUse())
		{
		case CameraType.Default:
			origin = m_DefaultCamera.transform.position;
			forward = m_DefaultCamera.transform.forward;
			up = m_DefaultCamera.transform.up;
			return;
		}

		// TiltFive and None both get a fixed basis at the world origin looking along +Z, not the
		// head pose.
		origin = Vector3.zero;
		forward = Vector3.forward;
		up = Vector3.up;
	}

	void Update()
	{
		// Nothing moves until the controller has a spawned avatar to follow.
		if (!CacheFollowObject())
			return;

		var newPos = m_FollowObject.position + m_Offset;

		// hax sorta: if we are using TiltFive, move the Game Board itself
		if (CameraToUse() == CameraType.TiltFive
				&& m_TiltFiveManager.gameBoardSettings.currentGameBoard != null)
		{
			// In TiltFive mode this object's own position is left unchanged.
			m_TiltFiveManager.gameBoardSettings.currentGameBoard.position = newPos;
		}
		else
		{
			transform.position = newPos;
			m_DefaultCamera.GetComponent<Camera>().enabled = true;
		}
	}

	bool CacheFollowObject()
	{
		if (m_FollowObject != null)
			return true;

		var avatar = m_PlayerController.m_SpawnedAvatarObject;
		if (avatar == null)
			return false;

		m_FollowObject = avatar.transform;
		// Once cached, the transform is reused until it compares as null, after which the next
		// call reads the controller's current avatar again.
		return m_FollowObject != null;
	}

	CameraType CameraToUse()
	{
		if (m_TiltFiveManager == null)
			return CameraType.Default;

		// TiltFive is chosen only when a PlayerController was found and the manager component is
		// enabled. Without a controller, the default camera is used if one is set, even when the
		// manager is enabled.
		if (m_PlayerController != null)
		{
			if (!m_TiltFiveManager.enabled)
				return CameraType.Default;

			return CameraType.TiltFive;
		}

		if (m_DefaultCamera != null)
			return CameraType.Default;

		return CameraType.None;
	}
}
