using UnityEngine;

public class boardfollow2 : MonoBehaviour
{
    public GameObject player;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

        // Copies the position exactly each frame, with no offset and no rotation.
        transform.position = player.transform.position;

    }
}
