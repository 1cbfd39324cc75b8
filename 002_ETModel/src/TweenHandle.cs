namespace ETModel
{
	/// <summary>
	/// Sets the curve of a tween.
	/// </summary>
	public static class TweenHandle
	{
		public static Tween TweenType(Tween tween, AnimationType type = AnimationType.Linear)
		{
			return tween.Curve(TweenUtil.Get(type));
		}
	}
}
