using UnityEngine;
public class CyborgDespawner : MonoBehaviour
{
    [HideInInspector]
    public Vector3 position;
    public float tolerance = 0.5f;

    public enum ParticleTypes {Spawn, Despawn, Boss, Destruction}; //particle types for cyborg characters
    //0 Spawn
    //1 Despawn
    //2 Boss Spawn
    //3 Destruction

    public ParticleSystem[] particleSys;

    /// <summary>
    /// Position is cached once at Start; moving the despawner later does not update it.
    /// </summary>
    void Start() {position = transform.position;}

    public void PlayParticles(ParticleTypes particles){
        // Array order must match ParticleTypes: index 0 Spawn, 1 Despawn, 2 Boss, 3 Destruction.
        particleSys[(int)particles].Play();
    }
}
