/*
 * Holds one UI table row: a string Key, several boolean switches, an audio id and a long-audio
 * flag. Every getter calls Initialize first, so the row's values are read on first access.
 * UIConfigCategory indexes these rows by Key.
 */
using ETModel;

namespace ETHotfix
{
	public class UIConfig : IConfig
	{
		protected string m_Key;

		protected bool m_NotRecord;

		protected bool m_NotBlur;

		protected bool m_NotDestory;

		protected bool m_NotEffectMain;

		protected int m_Audio;

		protected bool m_LongAudio;

		public string Key
		{
			get
			{
				Initialize();
				return m_Key;
			}
			protected set { m_Key = value; }
		}

		public bool NotRecord
		{
			get
			{
				Initialize();
				return m_NotRecord;
			}
			protected set { m_NotRecord = value; }
		}

		public bool NotBlur
		{
			get
			{
				Initialize();
				return m_NotBlur;
			}
			protected set { m_NotBlur = value; }
		}

		public bool NotDestory
		{
			get
			{
				Initialize();
				return m_NotDestory;
			}
			protected set { m_NotDestory = value; }
		}

		public bool NotEffectMain
		{
			get
			{
				Initialize();
				return m_NotEffectMain;
			}
			protected set { m_NotEffectMain = value; }
		}

		public int Audio
		{
			get
			{
				Initialize();
				return m_Audio;
			}
			protected set { m_Audio = value; }
		}

		public bool LongAudio
		{
			get
			{
				Initialize();
				return m_LongAudio;
			}
			protected set { m_LongAudio = value; }
		}

		public UIConfig()
		{
			m_HasBonus = false;
		}

		/// <summary>
		/// Reads each column once into its field through the protected setters; after m_Initialized
		/// is set, the guard returns false and the fields keep their values.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			Key = this.QueryString("Key");
			NotRecord = this.QueryBoolean("NotRecord");
			NotBlur = this.QueryBoolean("NotBlur");
			NotDestory = this.QueryBoolean("NotDestory");
			NotEffectMain = this.QueryBoolean("NotEffectMain");
			Audio = this.QueryInt("Audio");
			LongAudio = this.QueryBoolean("LongAudio");
			return base.Initialize();
		}
	}
}
