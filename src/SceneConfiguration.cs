using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A simple game object script that can programmatically nudge the Unity scene and camera to adjust for varyingly
/// sized Playing Boards.
/// </summary>
public class SceneConfiguration : MonoBehaviour
{
    /// <summary>
    /// Scene units per physical metre; DrawBoard divides by this, so it must stay above zero, as
    /// the range enforces.
    /// </summary>
    [SerializeField, Range(0.01f, 0.15f)]
    public float m_worldScale = 0.1f; //0.1m scene representation of one meter in the physical world
    [SerializeField, Range(0.01f, 5.0f)]
    public float m_nearClip = 0.1f;
    [SerializeField, Range(0.01f, 1000.0f)]
    public float m_farClip = 500.0f;
    [SerializeField]
    public Vector3 m_worldTranslation = Vector3.zero;
    [SerializeField]
    public Vector3 m_worldRotation = Vector3.zero;
    [SerializeField]
    public bool m_useOriginTranslation = true;
    [SerializeField]
    public Transform m_originTransform = null;
    [SerializeField]
    public bool m_useOriginRotationX = false;
    [SerializeField]
    public bool m_useOriginRotationY = false;
    [SerializeField]
    public bool m_useOriginRotationZ = false;

    [SerializeField]
    private bool m_applyToWorldOverlay = true;
    [SerializeField]
    private bool m_useClip = false;
    [SerializeField]
    private bool m_liveUpdate = false;
    [SerializeField]
    private bool m_debug = false;
    private List<SceneCamera> m_sceneCameras = new List<SceneCamera>();

    private bool m_emulatorInitialized;
    private float m_initialWandWorldScale;

    public Vector3 worldTranslation
    {
        get { return m_worldTranslation; }
        set { m_worldTranslation = value; }
    }

    public Vector3 worldRotation
    {
        get { return m_worldRotation; }
        set { m_worldRotation = value; }
    }

    private System.Collections.IEnumerator Start()
    {
        // Emulator corrupts playspace pose if applied in Awake...
        yield return null; // wait a frame

        // One SceneCamera: it moves this object (the board the view is seen from) and clips the main
        // camera, and keeps their initial parameters for Restore.
        SceneConfiguration.SceneCamera sceneCamera = new SceneCamera(this);
        m_sceneCameras.Add(sceneCamera);

        // Update now as everything is in place
        for (int i = 0; i < m_sceneCameras.Count; i++)
        {
            m_sceneCameras[i].Update();
        }
    }

    private void OnDestroy()
    {
        // Restores cameras when this component goes away so the scene is left with its original
        // parameters.
        Restore();
    }

    /// <summary>
    /// Update on a per-frame basis if the liveupdate is set to true
    /// </summary>
    private void Update()
    {
        // Without live update, cameras are configured once in Start and later field edits have no
        // effect.
        if (m_liveUpdate)
        {
            for (int i = 0; i < m_sceneCameras.Count; i++)
            {
                m_sceneCameras[i].Update();
            }
        }
    }

    /// <summary>
    /// This function restores all of the cameras to their original parameters.
    /// </summary>
    public void Restore()
    {
        for (int i = 0; i < m_sceneCameras.Count; i++)
        {
            m_sceneCameras[i].Restore();
        }
    }

    /// <summary>
    /// Helper function that draws the borders of the board in the scene when this component is selected on a game object.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        DrawBoard();
    }

    /// <summary>
    /// This is a debug function used to draw the board Gizmo.  Draws a square board projected on the xZ plane (relative to board), used for alignment.
    /// </summary>
    private void OnDrawGizmos()
    {
        if (m_debug)
        {
            DrawBoard();
        }
    }

    /// <summary>
    /// A static helper function that finds a game object by the specified layer on its parent
    /// </summary>
    /// <param name="parent">Game object that is the parent of the layer you are trying to find.</param>
    /// <param name="layer">Layer (game object) that you want to find.</param>
    /// <returns></returns>
    public static GameObject FindGameObjectOnLayer(GameObject parent, int layer)
    {
        GameObject result = null;

        // Searches direct children only and returns the first match, or null if none has the
        // layer.
        foreach (Transform transform in parent.transform)
        {
            if (transform.gameObject.layer == layer)
            {
                result = transform.gameObject;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Draws the outline of the board, scaled, rotated and translated by the current configuration.
    /// </summary>
    private void DrawBoard()
    {
        // Board gizmo is centred on the origin transform only when origin translation is on and a
        // transform is set.
        Vector3 origin = (m_useOriginTranslation && m_originTransform != null) ? m_originTransform.position : Vector3.zero;

        float halfSize = 0.5f;
        Vector3[] corners = new Vector3[]
        {
            new Vector3(-halfSize, 0.0f, -halfSize),
            new Vector3(halfSize, 0.0f, -halfSize),
            new Vector3(halfSize, 0.0f, halfSize),
            new Vector3(-halfSize, 0.0f, halfSize)
        };

        for (int i = 0; i < corners.Length; i++)
        {
            // A unit square is scaled by 0.8 over world scale; at the default 0.1 each side is 8
            // units long.
            corners[i] = corners[i] * (0.8f / m_worldScale);
            // Corners are scaled, then rotated, then translated; changing the order moves the
            // drawn board.
            corners[i] = Quaternion.Euler(m_worldRotation) * corners[i];
            corners[i] = corners[i] + m_worldTranslation + origin;
        }

        Gizmos.color = Color.white;
        Gizmos.DrawLine(corners[0], corners[1]);
        Gizmos.DrawLine(corners[1], corners[2]);
        Gizmos.DrawLine(corners[2], corners[3]);
        Gizmos.DrawLine(corners[3], corners[0]);
    }

    /// <summary>
    /// Class that modifies camera component for the desired rendering context.
    /// </summary>
    public class SceneCamera
    {
        /// <summary>
        /// Dependency on the SceneConfiguration class.
        /// </summary>
        private SceneConfiguration m_owner;
        /// <summary>
        /// Struct that contains the camera parameters to be configured for the current scene configuration.
        /// </summary>
        public struct Parameters
        {
            public float near;
            public float far;

            public float worldScale;
            public float wandWorldScale;
            public Vector3 worldTranslation;
            public Vector3 worldRotation;

            public Transform originTransform;
            public bool useOriginTranslation;
            public bool useOriginRotationX;
            public bool useOriginRotationY;
            public bool useOriginRotationZ;

            public Vector3 position;
            public Quaternion rotation;
        }

        /// <summary>
        /// A cached reference to the original camera parameters for restoring purposes.
        /// </summary>
        private Parameters m_initialParameters;

        public SceneCamera(SceneConfiguration owner)
        {
            m_owner = owner;
            Camera camera = Camera.main;
            m_initialParameters = new Parameters
            {
                near = camera != null ? camera.nearClipPlane : owner.m_nearClip,
                far = camera != null ? camera.farClipPlane : owner.m_farClip,
                position = owner.transform.position,
                rotation = owner.transform.rotation,
            };
        }

        /// <summary>
        /// Restores the camera to its initial parameters.
        /// </summary>
        public void Restore()
        {
            Apply(m_initialParameters);
        }

        /// <summary>
        /// Updates the camera with the current configuration parameters: the world translation (plus
        /// the origin's position when used) and the world rotation (plus the origin's rotation about
        /// each chosen axis) place the owner; the clip planes apply when m_useClip is set.
        /// </summary>
        public void Update()
        {
            Transform origin = m_owner.m_originTransform;
            Vector3 originAngles = origin != null ? origin.eulerAngles : Vector3.zero;
            Vector3 originPosition = m_owner.m_useOriginTranslation && origin != null ? origin.position : Vector3.zero;
            Vector3 originRotation = new Vector3(m_owner.m_useOriginRotationX ? originAngles.x : 0f,
                m_owner.m_useOriginRotationY ? originAngles.y : 0f, m_owner.m_useOriginRotationZ ? originAngles.z : 0f);
            Apply(new Parameters
            {
                near = m_owner.m_nearClip, far = m_owner.m_farClip,
                position = m_owner.m_worldTranslation + originPosition,
                rotation = Quaternion.Euler(m_owner.m_worldRotation + originRotation),
            });
        }

        private void Apply(Parameters p)
        {
            m_owner.transform.position = p.position;
            m_owner.transform.rotation = p.rotation;
            if (m_owner.m_useClip && Camera.main != null)
            {
                Camera.main.nearClipPlane = p.near;
                Camera.main.farClipPlane = p.far;
            }
        }
    }

}
