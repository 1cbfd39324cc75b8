/*
 * Attributes that tag message types with an opcode and handlers with an AppType, plus MessageInfo,
 * which pairs an opcode with a message object.
 */
using System;

namespace ETModel
{
	public class MessageAttribute: BaseAttribute
	{
		public ushort Opcode { get; }

		public MessageAttribute(ushort opcode)
		{
			this.Opcode = opcode;
		}
	}
	
	public class MessageHandlerAttribute: BaseAttribute
	{
		public AppType Type { get; }
		
		/// <summary>
		/// Leaves Type at its default AppType value.
		/// </summary>
		public MessageHandlerAttribute() {}
		
		public MessageHandlerAttribute(AppType appType)
		{
			this.Type = appType;
		}
	}
	
	public struct MessageInfo
	{
		public ushort Opcode { get; }
		
		public object Message { get; }
		
		public MessageInfo(ushort opcode, object message)
		{
			this.Opcode = opcode;
			this.Message = message;
		}
	}
}
