/// <summary>
/// Four Float components, as the model stores and sends them.
/// </summary>
public struct Float4
{
	public Float x;
	public Float y;
	public Float z;
	public Float w;

	/// <summary>
	/// Builds the vector from the raw fixed-point values of its components.
	/// </summary>
	public static Float4 New(long x, long y, long z, long w)
	{
		Float4 v;
		v.x = Float.New(x);
		v.y = Float.New(y);
		v.z = Float.New(z);
		v.w = Float.New(w);
		return v;
	}
}
