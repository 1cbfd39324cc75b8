/*
 * Component that also stores a serialized Id, written as the BSON document id and omitted when it
 * is 0.
 */
using MongoDB.Bson.Serialization.Attributes;

namespace ETModel
{
	/// <summary>
	/// 组件抽象类, ECS中的C
	/// 主要是多了一个Id ， 默认>0。如果你的组件是挂在Unit上, 对应的Id和Unit的Id必须一致
	/// </summary>
	[BsonIgnoreExtraElements]
	public abstract class ComponentWithId: Component
	{
		[BsonId]
		[BsonDefaultValue(0L)]
		[BsonIgnoreIfDefault]
		[BsonElement]
		public long Id { get; set; }

		protected ComponentWithId()
		{
			// The base constructor has already run OnCreate, so this copies the freshly generated
			// InstanceId.
			this.Id = this.InstanceId;
		}

		protected ComponentWithId(long id)
		{
			this.Id = id;
		}
	}
}
