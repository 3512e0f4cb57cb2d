/*
 * Renders the surroundings of a camera object into a cubemap render texture every frame, in edit
 * mode too, and binds it to the object's material as _Cube. Start creates the texture if none is
 * assigned, LateUpdate re-renders it, and OnDestroy destroys it. Start and LateUpdate do nothing
 * without a Camera.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CubeMapRenderer : MonoBehaviour
{
    public RenderTexture rtex;
    public int cubemapSize = 128;

    void Start()
    {
        if (GetComponent<Camera>() == null)
        {
            return;
        }

        if (rtex == null)
        {
            // Uses a 16-bit depth buffer. The hide flags keep the generated texture out of the
            // hierarchy and scene saves.
            rtex = new RenderTexture(cubemapSize, cubemapSize, 16);
            rtex.hideFlags = HideFlags.HideAndDontSave;
            rtex.isCubemap = true;
        }

        if (GetComponent<Renderer>() != null)
        {
            GetComponent<Renderer>().material.SetTexture("_Cube", rtex);
        }
    }

    void LateUpdate()
    {
        if (GetComponent<Camera>() == null)
        {
            return;
        }

        // Fix the counter-rotation of OpenGL based cubemaps.
        if (rtex == null)
        {
            return;
        }
        GetComponent<Camera>().worldToCameraMatrix = Matrix4x4.TRS(-transform.position, Quaternion.identity, Vector3.one);

        // 63 has all six face bits set, so every cube face is rendered.
        GetComponent<Camera>().RenderToCubemap(rtex, 63);
    }

    void OnDestroy()
    {
        Destroy(rtex);
    }
}
