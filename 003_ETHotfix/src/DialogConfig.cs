using NLog;

namespace ETHotfix
{
	public class DialogConfig : ETModel.IConfig
	{
		protected string m_Name;
		protected string m_Model;
		protected float m_Scale;
		protected float[] m_MapMove;
		protected float[] m_AfterMapMove;
		protected string m_Content;
		protected bool m_IsName;
		protected int m_Place;
		protected bool m_IsPaint;
		protected bool m_IsPrefab;
		
		public string Name
		{
			get
			{
				Initialize();
				return m_Name;
			}
			protected set
			{
				m_Name = value;
			}
		}
		
		public string Model
		{
			get
			{
				Initialize();
				return m_Model;
			}
			protected set
			{
				m_Model = value;
			}
		}
		
		public float Scale
		{
			get
			{
				Initialize();
				return m_Scale;
			}
			protected set
			{
				m_Scale = value;
			}
		}
		
		public float[] MapMove
		{
			get
			{
				Initialize();
				// MapMove and AfterMapMove return the stored arrays by reference, so writing into
				// them alters the row for every reader.
				return m_MapMove;
			}
			protected set
			{
				m_MapMove = value;
			}
		}
		
		public float[] AfterMapMove
		{
			get
			{
				Initialize();
				return m_AfterMapMove;
			}
			protected set
			{
				m_AfterMapMove = value;
			}
		}
		
		public string Content
		{
			get
			{
				Initialize();
				return m_Content;
			}
			protected set
			{
				m_Content = value;
			}
		}
		
		public bool IsName
		{
			get
			{
				Initialize();
				return m_IsName;
			}
			protected set
			{
				m_IsName = value;
			}
		}
		
		public int Place
		{
			get
			{
				Initialize();
				return m_Place;
			}
			protected set
			{
				m_Place = value;
			}
		}
		
		public bool IsPaint
		{
			get
			{
				Initialize();
				return m_IsPaint;
			}
			protected set
			{
				m_IsPaint = value;
			}
		}
		
		public bool IsPrefab
		{
			get
			{
				Initialize();
				return m_IsPrefab;
			}
			protected set
			{
				m_IsPrefab = value;
			}
		}
		

		public DialogConfig()
		{
			m_HasBonus = false;
		}
	
		public override bool Initialize()
	    {
	        // A repeat call returns false and keeps the values already loaded.
	        if (m_Initialized)
	        {
	            return false;
	        }

			Name = QueryString("Name");
			Model = QueryString("Model");
			// Scale comes from QueryFloat and the two move arrays from QueryFloatArrayS, so they
			// are plain floats rather than the Fix64 used in the other rows.
			Scale = QueryFloat("Scale");
			MapMove = QueryFloatArrayS("MapMove");
			AfterMapMove = QueryFloatArrayS("AfterMapMove");
			Content = QueryString("Content");
			IsName = QueryBoolean("IsName");
			Place = QueryInt("Place");
			IsPaint = QueryBoolean("IsPaint");
			IsPrefab = QueryBoolean("IsPrefab");
            return base.Initialize();
	    }

	}
}
