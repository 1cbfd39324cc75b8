/// <summary>
/// Three Float components, as the model stores and sends them.
/// </summary>
public struct Float3
{
	public Float x;
	public Float y;
	public Float z;

	/// <summary>
	/// Builds the vector from the raw fixed-point values of its components.
	/// </summary>
	public static Float3 New(long x, long y, long z)
	{
		Float3 v;
		v.x = Float.New(x);
		v.y = Float.New(y);
		v.z = Float.New(z);
		return v;
	}
}
