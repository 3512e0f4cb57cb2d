/*
 * During BallPalooza, emits AddCounter -3 on the first frame with no "Ball"-tagged object.
 * AllBallsOut is never cleared, so this happens at most once per component.
 */
using UnityEngine;
using Uno;

public class Reset_Ball_Event : MonoBehaviour
{
    private bool AllBallsOut;

    // Update is called once per frame
    void Update()
    {
        if (GameObject.FindGameObjectsWithTag("Ball").Length == 0 && Pong_Player_Controls.BallPalooza == true && !(AllBallsOut))
        {
            AllBallsOut = true;
            Debug.Log("Lost a life Event");
            SignalManager.Instance.EmitSignal<float>("AddCounter", -3.0f);
        }
    }
}
