using Uno;
using UnityEngine;

//Manages whether a Drop ball block is positive or negative
[RequireComponent(typeof(ScoreTarget))]
[ExecuteInEditMode]
public class BlockTarget : MonoBehaviour
{
    // Publicly exposed variables
    [SerializeField]
    protected Mesh[] m_PositiveMeshes;

    [SerializeField]
    protected Mesh[] m_NegativeMeshes;

    [SerializeField]
    protected Material m_PositiveMaterial;

    [SerializeField]
    protected Material m_NegativeMaterial;

    // Private Variables
    private ScoreTarget m_ScoreTarget;
}
