// Stands in for Sirenix.OdinInspector, the Unity editor attributes: the battle configs name the namespace in a using but apply none of its attributes.
namespace Sirenix.OdinInspector
{
	internal static class NamespaceAnchor
	{
	}
}
