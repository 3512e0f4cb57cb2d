/*
 * Shows the string passed to OnShow in this object's TextMesh, casting the parameter to string.
 */
using UnityEngine;

public class InstructionsUI : MonoBehaviour
{
    public void OnShow(object parameter = null)
    {
        this.GetComponent<TextMesh>().text = (string)parameter;
    }
}
