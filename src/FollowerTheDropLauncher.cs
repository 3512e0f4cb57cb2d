using UnityEngine;

public class FollowerTheDropLauncher : MonoBehaviour
{
    public Transform launcher;

    // Update is called once per frame
    void Update()
    {
        if (launcher != null)
        {
            // Copies only the position; rotation does not follow the launcher.
            Vector3 truePosition = launcher.position;
            transform.position = truePosition;
        }
    }
}
