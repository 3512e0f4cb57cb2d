using UnityEngine;

/// <summary>
/// Trigger callbacks need a trigger collider here and a Rigidbody on one side.
/// </summary>
public class TargetRings : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider i_col)
    {
        
    }


}
