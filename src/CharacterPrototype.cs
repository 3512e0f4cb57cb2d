/*
 * Debug key bindings: A plays the "PE_Zoom01" sound once through the shared audio manager, and S
 * stops it.
 */
using UnityEngine;

public class CharacterPrototype : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            Uno.AudioManager.Instance.PlaySoundOneShot("PE_Zoom01");
        }
        if (Input.GetKeyDown(KeyCode.S))
        {
            Uno.AudioManager.Instance.StopSound("PE_Zoom01");
        }
    }
}
