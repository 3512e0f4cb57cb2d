/*
 * Debug input: the fire key calls TryFire on the assigned weapon and the reload key calls Reload,
 * and both can trigger in the same frame.
 */
using UnityEngine;

public class RCDebugFire : MonoBehaviour
{
    public Uno.Weapon weapon;
    public KeyCode tryToFireKey;
    public KeyCode reloadKey;

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(tryToFireKey))
            weapon.TryFire();

        if (Input.GetKeyDown(reloadKey))
            weapon.Reload();
    }
}
