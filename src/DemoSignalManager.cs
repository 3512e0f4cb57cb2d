/*
 * Lazily created singleton that registers the five demo signals with their parameter types, so
 * every emitter and subscriber shares one signal manager.
 */
using SKSignals;

public class DemoSignalManager : SKSignalManager
{
	/// <summary>
	/// Each constant's value is its own name, so an animation event can pass it as a plain string.
	/// </summary>
	public const string kToggleLight = "kToggleLight";
	public const string kEnableLight = "kEnableLight";
	public const string kSignalRed = "kSignalRed";
	public const string kSignalColor = "kSignalColor";
	public const string kSignalColorAndScale = "kSignalColorAndScale";

  static private DemoSignalManager s_instance;
  static public DemoSignalManager Instance
  {
    get
    {
      // The manager is built on first access, and its constructor registers all signals then.
      if(s_instance == null)
      {
        s_instance = new DemoSignalManager();
      }
      return s_instance;
    }
  }

  public DemoSignalManager() :
    base()
  {
		// Type arguments here must match those used to subscribe and emit, e.g.
		// kSignalColorAndScale takes a Color and a Vector3.
		AddSignal(kSignalRed, new SKSignal());
		AddSignal(kToggleLight, new SKSignal());
    AddSignal<UnityEngine.Color>(kSignalColor, new SKSignal<UnityEngine.Color>());
    AddSignal<bool>(kEnableLight, new SKSignal<bool>());
    AddSignal<UnityEngine.Color, UnityEngine.Vector3>(kSignalColorAndScale, new SKSignal<UnityEngine.Color, UnityEngine.Vector3>());
  }
}
