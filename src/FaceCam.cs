using UnityEngine;

public class FaceCam : MonoBehaviour {
    public Vector3 rotateOffset;
    public float damping = 1;
    Transform target;

    // Start is called before the first frame update
    void Start() {
        if(target == null) {
            // The MainCamera tag is looked up once at Start, so a camera swapped in later is not
            // followed.
            target = GameObject.FindGameObjectWithTag("MainCamera").transform;
        }
        transform.rotation = RotationTarget();
    }

    Quaternion RotationTarget(){
        return Quaternion.LookRotation((target.position - transform.position).normalized) * Quaternion.Euler(rotateOffset);
    }

    // Update is called once per frame
    void Update() {
        // At 60 fps with damping 1, each frame closes about 1.7% of the remaining angle; Slerp
        // clamps, so damping above 1/deltaTime snaps.
        transform.rotation = Quaternion.Slerp(transform.rotation, RotationTarget(), Time.deltaTime*damping);
    }
}
