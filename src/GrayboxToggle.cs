/*
 * Swaps the MeshFilter between a graybox mesh and a final mesh, moving the size between transform
 * scale and box collider. This keeps the collider matching in both states, and it runs in edit
 * mode as well.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent (typeof(BoxCollider))]
[RequireComponent (typeof(MeshFilter))]
public class GrayboxToggle : MonoBehaviour
{
  // serialized fields
  [SerializeField] private Mesh m_GrayboxMesh;
  [SerializeField] private Mesh m_FinalMesh;

  // private fields
  private MeshFilter m_MeshFilter;
  private BoxCollider m_BoxCollider;

  void Awake() {
    m_MeshFilter = GetComponent<MeshFilter>();
    m_BoxCollider = GetComponent<BoxCollider>();
    // Any mesh assigned at wake other than the graybox is kept as the final mesh.
    if(m_GrayboxMesh != m_MeshFilter.sharedMesh) {
        m_FinalMesh = m_MeshFilter.sharedMesh;
    }
  }

  public bool IsGraybox {
    get {
      return (m_MeshFilter.sharedMesh == m_GrayboxMesh);
    }
    set {
      // Swaps only on a real change, so setting the same state twice doesn't move the scale again.
      if(value != IsGraybox) {
        if (value) {
          SetGraybox();
        } else {
          SetFinal();
        }
      }
    }
  }

  void SetFinal() {
    m_MeshFilter.sharedMesh = m_FinalMesh;
    // For example, graybox scale (4,1,2) becomes collider size (4,1,2) and the transform goes back
    // to unit scale.
    m_BoxCollider.size = transform.localScale;
    transform.localScale = Vector3.one;
  }

  void SetGraybox() {
    m_MeshFilter.sharedMesh = m_GrayboxMesh;
    transform.localScale = m_BoxCollider.size;
    m_BoxCollider.size = Vector3.one;
  }

  public void ToggleMesh() {
    IsGraybox = !IsGraybox;
  }
}
