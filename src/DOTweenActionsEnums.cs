/// <summary>
/// Groups enums choosing tween target, id lookup and easing source.
/// </summary>
public class DOTweenActionsEnums {

	public enum Target { Value, GameObject }
	public enum TweenId { None, UseString, UseTag, UseGameObject }
	public enum SelectedEase { EaseType, AnimationCurve }
}
