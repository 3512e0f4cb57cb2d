/*
 * Declares a designer-created asset that holds a spawn pool object, an ordered list of spawn
 * waves, and floating spline-animated prefabs, each with its own spawn times.
 */
using UnityEngine;

namespace TargetShooting
{
    [CreateAssetMenu(fileName = "GameManifest", menuName = "Tumbly Towers Manifest", order = 1)]
    [System.Serializable]
    public class TTManifest : ScriptableObject
    {
        public GameObject spawnPool;
        public SpawnWave[] waves;
        public FloatingTarget[] floatingTargets;
    }
    
    [System.Serializable]
    public class FloatingTarget 
    {
        public SplineKitPro.SKSplineAnimator Prefab;
        public float[] SpawnTimes;
	}
}
