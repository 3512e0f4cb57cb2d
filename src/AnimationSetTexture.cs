using UnityEngine;

public class AnimationSetTexture : StateMachineBehaviour
{
    [SerializeField]
    private Texture m_texture;
    [SerializeField]
    private string m_propertyName = "";

    //OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Renderer r = animator.gameObject.GetComponent<Renderer>();
        // An empty name means _MainTex; the default is written back to the field.
        m_propertyName = (m_propertyName == "") ? "_MainTex" : m_propertyName;
        // Changes this renderer's own material copy.
        r.material.SetTexture(m_propertyName, m_texture);
    }
}
