using Uno;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SpaceFling {

    /// <summary>
    /// originally this controlled the slingshot "on the ground"- it's been repurposed
    /// to handle everything needing to be moved along a path to a target (brain charms, bomb pusheroo)
    /// </summary>
    public class Slingshot : MonoBehaviour
    {
        [SerializeField]
        protected GameObject m_Target;
        [SerializeField]
        protected List<GameObject> m_WorldObjPrefab;
        [SerializeField]
        protected Transform m_pos1;
        [SerializeField]
        protected Transform m_pos2;
        [SerializeField]
        protected Transform m_pos3;
        [SerializeField]
        protected GameObject m_LaunchObject;
        protected bool m_TriggerPressed = false;
        protected GameObject m_WorldDestructibles;
        protected int m_LaunchCounter = 0;


        // sets up signal handling
        void Start()
        {
            SignalManager.Instance.SubscribeToSignal<InputEvent>("InputEvent", OnInputEvent); 

        }

        void OnDestroy()
        {
            SignalManager.Instance.UnsubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
        }


        #region Public

        public void SetLaunchObject(GameObject i_obj)
        {
            m_LaunchObject = i_obj;
            LaunchObject(3); // 3 second count down
        }

        #endregion Public

        #region Protected
        
        // sets up the parameters which indicate how the object moves
        public void LaunchObject(float i_WaitTime)
        {
            // Both coroutines start in the same frame, so the launch VFX always fires one second
            // before the path move; a wait time below 1 gives the VFX a zero or negative wait,
            // which plays it immediately.
            StartCoroutine(cWaitAndShoot(i_WaitTime));
            StartCoroutine(cWaitAndShootVFX(i_WaitTime - 1));
        }

        // starts the VFX for launching the object a bit before it's actually moving
        protected IEnumerator cWaitAndShootVFX(float i_WaitDuration)
        {
            yield return new WaitForSeconds(i_WaitDuration);
            if (GameManager.s_Instance._IsGameRunning && m_LaunchObject != null)
            {
                m_LaunchObject.GetComponent<PopController>().PlayLaunchVFX();
            }
        }

        // sends the trigger to move the object on a path
        // after a bit of delay for people to get in position
        protected IEnumerator cWaitAndShoot(float i_WaitDuration)
        {
            // Destroys the previous obstacle set before spawning the next, so only one set from
            // m_WorldObjPrefab is on the board at a time; Destroy on null is a no-op for the first
            // launch.
            Destroy(m_WorldDestructibles);
            // m_WorldObjPrefab must hold at least one entry or this index throws on the first
            // launch.
            m_WorldDestructibles = GameObject.Instantiate(m_WorldObjPrefab[m_LaunchCounter], Vector3.zero, Quaternion.identity);
            m_WorldDestructibles.SetActive(true);
            // The obstacle set is placed at once, while the move waits out the countdown.
            yield return new WaitForSeconds(i_WaitDuration);

            // Re-checked after the wait because the game may have stopped or the object may have
            // been destroyed during the countdown.
            if (GameManager.s_Instance._IsGameRunning && m_LaunchObject != null)
            {
                CalculatePathAndShoot();
            }

        }

        // calculate the path for the object to follow and tell it to go!
        protected void CalculatePathAndShoot()
        {
            // Path order is start, m_pos1, m_pos2, m_pos3, then target; MoveAlongPath receives the
            // points in this order.
            Vector3[] Along = new Vector3[5];

            Along[0] = m_LaunchObject.transform.position;
            Along[1] = m_pos1.position;
            Along[2] = m_pos2.position;
            Along[3] = m_pos3.position;
            Along[4] = m_Target.transform.position;

            m_LaunchObject.GetComponent<PopController>().MoveAlongPath(Along);
            // Cleared so a pending VFX coroutine or a later launch does not act on an object that
            // is already moving.
            m_LaunchObject = null;
            // increments counter so the next obstacle prefab is placed on the board.
            if (m_LaunchCounter < (m_WorldObjPrefab.Count - 1))
            {
                m_LaunchCounter++;
            }
        }

        // keep track of when the player is holding the trigger button
        void OnInputEvent(InputEvent inputEvent)
        {
            if (inputEvent.id == InputEvent.eID.BUTTON_TRIGGER)
            {
                TriggerButton triggerButton = InputControl.cast<TriggerButton>(inputEvent.control);
                // True only while the trigger reports HELD; any other trigger state clears it.
                m_TriggerPressed = (triggerButton.state == Button.eState.HELD);
            }

        }

        #endregion Protected

        #region Debug

        void OnDrawGizmos()
        {
            Gizmos.color = Color.yellow;
            // Draws from the parent's position rather than the launch object's, so the first
            // segment is only a preview of the real path.
            Gizmos.DrawLine(transform.parent.position, m_pos1.position);
            Gizmos.DrawLine(m_pos1.position, m_pos2.position);
            Gizmos.DrawLine(m_pos2.position, m_pos3.position);
            Gizmos.DrawLine(m_pos3.position, m_Target.transform.position);
        }

        #endregion Debug

    } // ! class

} // ! namespace
