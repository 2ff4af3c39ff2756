/// <summary>
/// Holds EaseType, an enum of two easing names: linear and easeOutCirc.
/// </summary>
public class TweenLiteDesc
{
	public enum EaseType
	{
		linear,
		easeOutCirc
	}
}
