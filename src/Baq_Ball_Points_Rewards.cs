using UnityEngine;

/// <summary>
/// Holds no state or behaviour, and its empty Update is still invoked every frame.
/// </summary>
public class Baq_Ball_Points_Rewards : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        
    }
}
