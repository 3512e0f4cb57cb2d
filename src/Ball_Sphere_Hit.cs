using UnityEngine;

/// <summary>
/// It has no behaviour, because both of its callbacks are empty.
/// </summary>
public class Ball_Sphere_Hit : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
