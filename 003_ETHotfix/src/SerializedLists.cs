/*
 * Named, serializable list types for string, int, float and SharedFix3 elements, used as field
 * types such as IntList in NPGetSkillTarget.
 */
using System;
using ETModel;
using NPBehave;

namespace ETHotfix
{
	[Serializable]
	public class StringList : SerializedFieldList<string>
	{
	}
	
	[Serializable]
	public class IntList : SerializedFieldList<int>
	{
	}
	
	[Serializable]
	public class FloatList : SerializedFieldList<float>
	{
	}
	
	[Serializable]
	public class VectorArray : SerializeReferenceList<SharedFix3>
	{
	}
}
