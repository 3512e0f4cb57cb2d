using UnityEngine;
using Uno;


public class PointsManager : MonoBehaviour {

    [SerializeField]
    protected PointsText    m_PointsText;

    [SerializeField]
    protected int           m_Points = 100;



    /// <summary>
    /// Create a points text showing the default amount of points
    /// </summary>
    public void Points() {
        // Create the points text
        var go = Instantiate( m_PointsText, this.transform.position, Quaternion.Euler( 0.0f, 0.0f, 0.0f ) );

        // Both overloads use the same scale and differ only in the amount shown.
        go.FontSizeScale = 2.5f;
        go.Points = m_Points;
        this.PointsEvent(0.5f);
    }
    public void Points(int i_Points) {
        // Create the points text
        var go = Instantiate( m_PointsText, this.transform.position, Quaternion.Euler( 0.0f, 0.0f, 0.0f ) );
        
        go.FontSizeScale = 2.5f;
        go.Points = i_Points;
        this.PointsEvent(0.5f);
    }

    private void PointsEvent(float chance) {
        // The event fires when the roll is at least chance. With 0.5, about half the pop-ups emit
        // "PointsGained".
        if (Random.Range(0.0f, 1.0f) >= chance) {
            // Emit Points Gained Event to the world
            SignalManager.Instance.EmitSignal("PointsGained");

        }
    }
}
