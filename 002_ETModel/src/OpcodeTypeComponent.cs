using System;
using System.Collections.Generic;

namespace ETModel
{
	/// <summary>
	/// Opcode to type and back, for every class that carries [Message(opcode)] in the loaded
	/// assemblies.
	/// </summary>
	public class OpcodeTypeComponent: SingleComponent<OpcodeTypeComponent>
	{
		private readonly Dictionary<ushort, Type> m_OpcodeTypes = new Dictionary<ushort, Type>();
		private readonly Dictionary<Type, ushort> m_TypeOpcodes = new Dictionary<Type, ushort>();

		/// <summary>
		/// Rebuilds both maps; a second class with an opcode already taken is logged and left out.
		/// </summary>
		public void Load()
		{
			this.m_OpcodeTypes.Clear();
			this.m_TypeOpcodes.Clear();

			foreach (Type type in Game.EventSystem.GetTypes(typeof(MessageAttribute)))
			{
				object[] attrs = type.GetCustomAttributes(typeof(MessageAttribute), false);
				if (attrs.Length == 0)
				{
					continue;
				}

				ushort opcode = ((MessageAttribute)attrs[0]).Opcode;
				if (this.m_OpcodeTypes.TryGetValue(opcode, out Type other))
				{
					Log.Error($"opcode {opcode} of {type.Name} is taken by {other.Name}");
					continue;
				}
				this.m_OpcodeTypes.Add(opcode, type);
				this.m_TypeOpcodes.Add(type, opcode);
			}
		}

		public ushort GetOpcode(Type type)
		{
			return this.m_TypeOpcodes[type];
		}

		/// <summary>
		/// Null for an opcode no class carries.
		/// </summary>
		public Type GetType(ushort opcode)
		{
			this.m_OpcodeTypes.TryGetValue(opcode, out Type type);
			return type;
		}

		protected override void OnDisposed()
		{
			base.OnDisposed();
			this.m_OpcodeTypes.Clear();
			this.m_TypeOpcodes.Clear();
		}
	}
}
