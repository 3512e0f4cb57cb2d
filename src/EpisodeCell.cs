/*
 * Holds the scene references for one episode cell and forwards sub-menu refresh requests to the
 * EpisodeUI found among its parents.
 */
using UnityEngine;
using Uno;

public class EpisodeCell : MonoBehaviour
{
    public Renderer m_EpisodeImage;
    public GameObject m_NewMarker;

    public UnityEngine.UI.Image m_PurchaseOverlay;
    public UnityEngine.UI.Image m_LockedOverlay;

    //Loading text
    public GameObject m_ScreenLoadingObject;

    //Instructions
    public GameObject m_InstructionsObject;
    public TMPro.TextMeshPro m_InstructionsLabel;
    EpisodeUI m_ParentUI = null;

    private void Awake()
    {
        // Found once in Awake; RefreshSubMenu relies on an EpisodeUI being above this object.
        m_ParentUI = this.GetComponentInParent<EpisodeUI>();
    }

    public void RefreshSubMenu()
    {
        m_ParentUI.RefreshCellSubMenu();
    }
}
