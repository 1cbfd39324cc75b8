// Stands in for LitJson.Extensions.JsonIgnore, which the registry's LitJson 0.19.0 lacks: marks a field or property as left out of JSON.
using System;

namespace LitJson.Extensions
{
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class JsonIgnoreAttribute : Attribute
	{
	}
}
