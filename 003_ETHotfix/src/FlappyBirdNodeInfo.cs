/*
 * Holds one serialized layout node and, in Init, derives its item number and score from the part
 * of Image before the first underscore. Init also sets Direct to 1, shrinks Box nodes, and logs an
 * error when a Type 1 node has a scoring image or any other node has none. The fields marked
 * JsonIgnore are skipped by LitJson serialization.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;

namespace ETHotfix
{	
	[Serializable]
	public class FlappyBirdNodeInfo
	{
		public int Type;
		public float X;
		public float Y;
		public float MoveX;
		public float MoveY;
		public float MaxDist;
		public float Width;
		public float Height;
		public bool IsLoop;
		public bool IsWarning;
		public string Image;

		public float Angle;

		// UI是否需要环绕显示
		public bool IsRound;

		public void Init()
		{
			var itemScore = 0;
			// Only the text before the first '_' is matched: "Fire_2" gives key "Fire", ItemNo 2,
			// score 10.
			var iniKey = this.Image.Split('_')[0];
			switch (iniKey)
			{
				case "Star":
					itemScore = 1;
					this.ItemNo = 1;
					break;
				case "Fire":
					itemScore = 10;
					this.ItemNo = 2;
					break;
				case "Box":
					itemScore = 20;
					this.ItemNo = 3;
					// Box nodes lose 10 from Width and 20 from Height on every call, so calling
					// Init twice shrinks them twice.
					this.Width -= 10;
					this.Height -= 20;
					break;
				default:
					// Unknown prefixes score 0: Type 1 nodes get ItemNo 99, others get 0 and then
					// hit the reward error below.
					if (Type == 1)
					{
						this.ItemNo = 99;
					}
					else
					{
						this.ItemNo = 0;
					}					
					break;
			}
			this.ItemScore = itemScore;
			this.Direct = 1;

			if (this.Type == 1)
			{
				if (itemScore > 0)
				{
					ETModel.Log.Error($"配置了错误的障碍节点数据: [{this.X}-{this.Y}]  {this.Image}");
				}
			}
			else if (itemScore == 0)
			{
				ETModel.Log.Error($"配置了错误的奖励节点数据: [{this.X}-{this.Y}]  {this.Image}");
			}

		}
		[LitJson.Extensions.JsonIgnore]
		public UnityEngine.Vector3 OriginPos;
		[LitJson.Extensions.JsonIgnore]
		public int Direct;
		[LitJson.Extensions.JsonIgnore]
		public int ItemNo;
		[LitJson.Extensions.JsonIgnore]
		public int ItemScore;
	}
}
