// Stands in for the ObjectCloner library's DeepClone extension; the copying is the served DeepCloner's.
using Force.DeepCloner;

namespace ObjectCloner.Extensions
{
	public static class ObjectClonerExtensions
	{
		public static T DeepClone<T>(this T obj)
		{
			return DeepClonerExtensions.DeepClone(obj);
		}
	}
}
