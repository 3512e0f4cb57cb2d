/*
 * Writes the first player's right Tilt Five wand stick tilt and trigger value into two UI text
 * fields every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using TiltFive;

public class ControlDebugger : MonoBehaviour
{
	public Text axisText;
	public Text triggerText;


	// Update is called once per frame
	void Update()
	{
		axisText.text = "" + TiltFive.Input.GetStickTilt(ControllerIndex.Right, PlayerIndex.One);
		triggerText.text = "" + TiltFive.Input.GetTrigger(ControllerIndex.Right, PlayerIndex.One);
	}
}
