using UnityEngine;

namespace TiltFiveDemos
{
/// <summary>
/// A base class for devices that control input in the demos.
/// </summary>
public class BaseDemoInput : MonoBehaviour
{
    public bool Active {
        set {
            _active = value;
        }
        get {
            return _active;
        }
    }
    /// <summary>
    /// Inputs start active.
    /// </summary>
    protected bool _active = true;

    /// <summary>
    /// Empty here; subclasses may override it.
    /// </summary>
    public virtual void StopAllT5Input()
    {

    }
}


}
