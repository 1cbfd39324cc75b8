/*
 * Describes one spine effect row: the model it belongs to, the effect and UI effect names, a path,
 * a type, an animation name, play flags, and a scale and offset. Every getter calls Initialize
 * first, which reads all columns from the row and returns false once m_Initialized is set. The
 * protected setters only store values, so Initialize can use them without re-entering itself.
 */
using System;
using ETModel;

namespace ETHotfix
{
    public class SpineEffectConfig : IConfig
    {
		// 指spine创建特效的组合，例如 ethan 和ethan_arm 分别对应的特效
		protected string m_ModelId;
		/// <summary>
		/// Effect and UIEffect are the names SpineEffectConfigCategory collects into its lookup set
		/// when IsCommon is false; empty values are skipped there.
		/// </summary>
		protected string m_Effect;
		protected string m_UIEffect;
		protected string m_Path;
		/// <summary>
		/// SpineEffectConfigCategory uses this as the second grouping key, after ModelId.
		/// </summary>
		protected int m_Type;
		protected string m_Anim;
		protected bool m_isOnce;
		protected float m_Scale;
		/// <summary>
		/// QueryFloatArrayS reads this as a float array, and its length is whatever the column
		/// holds.
		/// </summary>
		protected float[] m_Offset;
		protected bool m_IsCommon;
		protected bool m_IsBack;

		public string ModelId
		{
			get { Initialize(); return m_ModelId; }
			protected set { m_ModelId = value; }
		}
		public string Effect
		{
			get { Initialize(); return m_Effect; }
			protected set { m_Effect = value; }
		}
		public string UIEffect
		{
			get { Initialize(); return m_UIEffect; }
			protected set { m_UIEffect = value; }
		}
		public string Path
		{
			get { Initialize(); return m_Path; }
			protected set { m_Path = value; }
		}
		public int Type
		{
			get { Initialize(); return m_Type; }
			protected set { m_Type = value; }
		}
		public string Anim
		{
			get { Initialize(); return m_Anim; }
			protected set { m_Anim = value; }
		}
		public bool isOnce
		{
			get { Initialize(); return m_isOnce; }
			protected set { m_isOnce = value; }
		}
		public float Scale
		{
			get { Initialize(); return m_Scale; }
			protected set { m_Scale = value; }
		}
		public float[] Offset
		{
			get { Initialize(); return m_Offset; }
			protected set { m_Offset = value; }
		}
		public bool IsCommon
		{
			get { Initialize(); return m_IsCommon; }
			protected set { m_IsCommon = value; }
		}
		public bool IsBack
		{
			get { Initialize(); return m_IsBack; }
			protected set { m_IsBack = value; }
		}

		public SpineEffectConfig()
		{
			// This row declares no bonus columns, so m_HasBonus is false, unlike the bonus tables.
			m_HasBonus = false;
		}

		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			ModelId = QueryString("ModelId");
			Effect = QueryString("Effect");
			UIEffect = QueryString("UIEffect");
			Path = QueryString("Path");
			Type = QueryInt("Type");
			Anim = QueryString("Anim");
			isOnce = QueryBoolean("isOnce");
			Scale = QueryFloat("Scale");
			Offset = QueryFloatArrayS("Offset");
			IsCommon = QueryBoolean("IsCommon");
			IsBack = QueryBoolean("IsBack");
			return base.Initialize();
		}
	}
}
