/*
 * Validates player, team, legion and plan names and free text against length, character, pattern
 * and word-filter rules, and sums level experience from the castle experience config. Each Verify
 * method runs its checks in a fixed order and returns the first failing error key, or null when
 * every check passes. Length is weighted: Chinese or Korean characters count as 2 and plain
 * letters or digits as 1. Word-filter calls go through WordFilter.I, while the three compiled
 * patterns are held as fields and shared by every call.
 */
using System.Text.RegularExpressions;
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// 玩家相关的帮助类
	/// </summary>
	[HideInHierarchy]
	public class PlayerHelper : SingleComponent<PlayerHelper>
	{
		/// <summary>
		/// Accepts only ASCII letters and digits, CJK ideographs and Hangul syllables, with at
		/// least one character; spaces and punctuation fail here.
		/// </summary>
		private readonly Regex m_NameFormat = new Regex("^[A-Za-z0-9\\u4e00-\\u9fa5\\uac00-\\ud7af]+$");
		/// <summary>
		/// Matches a fixed lineup word followed by 1 to 3 digits; VerifyTeamName rejects such names
		/// as system-reserved.
		/// </summary>
		private readonly Regex m_SpecialTeamRegrex = new Regex("^(阵容|陣容|진형)([0-9]{1,3})$");
		/// <summary>
		/// Matches a fixed commander word followed by 1 to 5 digits; IsLegalName lets these past
		/// the word filter, and GetNameValue pulls out the digits.
		/// </summary>
		private readonly Regex m_SpecialRegrex = new Regex("^(指挥官|指揮官|지휘관)([0-9]{1,5})$");
		
		public void Awake() { }

		/// <summary>
		/// 获取升级到等级所需的经验值
		/// </summary>
		public int GetPlayerExp(int level) => CastleExpConfigCategory.Instance.Get(level).Exp;
		
		/// <summary>
		/// 获取升级所需的总经验值
		/// </summary>
		/// <param name="fromLevel">当前等级</param>
		/// <param name="toLevel">目标等级</param>
		public long GetPlayerExp(int fromLevel, int toLevel)
		{
			// Sums the Exp of levels fromLevel through toLevel - 1, so 3 to 5 adds levels 3 and 4.
			// If fromLevel >= toLevel the loop never runs and the result is 0.
			int exp = 0;
			for (int i = fromLevel ; i < toLevel ; i++)
			{
				//升到下一级，需要减多少经验
				CastleExpConfig config = CastleExpConfigCategory.Instance.Get(i);
				// A level missing from the config adds nothing instead of failing.
				exp += (config == null ? 0 : config.Exp);
			}
			return exp;
		}
		
		/// <summary>
		/// 名字格式判断
		/// </summary>
		public string RegexName(string name)
		{
			if (m_NameFormat.IsMatch(name))
				return null;
			return "Name_Require";
		}
		/// <summary>
		/// 是否是系统名
		/// </summary>
		public bool IsSpecialTeamName(string name)
		{
			return m_SpecialTeamRegrex.IsMatch(name);
		}
		/// <summary>
		/// 是否是合法名（特殊名或通过屏蔽字检查）
		/// </summary>
		public bool IsLegalName(string name)
		{
			// Names matching the commander pattern skip the word filter entirely.
			if (m_SpecialRegrex.IsMatch(name))
				return true;
			return WordFilter.I.CheckName(name);
		}

		public string GetNameValue(string name)
		{
			Match match = m_SpecialRegrex.Match(name);
			if (match.Success)
				return match.Groups[2]?.Value;
			return null;
		}
		
		/// <summary>
		/// 是否是汉字或韩文
		/// </summary>
		private bool IsWord(char ch)
		{
			return IsChinese(ch) || IsKorean(ch);
		}
		/// <summary>
		/// 是否是汉字
		/// </summary>
		private bool IsChinese(char ch)
		{
			return ch >= 0x4e00 && ch <= 0x9fff;
		}
		/// <summary>
		/// 是否是韩文
		/// </summary>
		private bool IsKorean(char ch)
		{
			return ch >= 0xac00 && ch <= 0xd7af;
		}
		/// <summary>
		/// 字符格式判断和长度判断
		/// </summary>
		private string CheckNameFormat(string name, int min, int max)
		{
			// Null and empty names both fail here before any counting.
			if (string.IsNullOrEmpty(name))
				return "Name_NotNull";
			int total = 0;
			foreach (var ch in name)
			{
				// Checked before the punctuation, whitespace and letter tests, so CJK and Hangul
				// always weigh 2.
				if (IsWord(ch))
				{ // 汉字或韩文
					total += 2;
					continue;
				}
				if (char.IsPunctuation(ch) || char.IsSymbol(ch))
					return "Name_SpecialSymbols";
				if (char.IsWhiteSpace(ch))
					return "Name_WhiteSpace";
				if (char.IsLetterOrDigit(ch))
				{
					total++;
					continue;
				}
				// Any other character, such as a non-CJK, non-Korean letter-like symbol, also
				// weighs 2.
				total += 2;
			}
			// Example: "ab" plus one ideograph totals 1 + 1 + 2 = 4, which meets VerifyName's
			// minimum of 4.
			if (total < min) return "Name_TooShort";
			if (total > max) return "Name_TooLong";
			return null;
		}
		
		public int CalcTextLength(string text)
		{
			if (string.IsNullOrEmpty(text))
				return 0;
			int total = 0;
			foreach (var ch in text)
			{
				if (IsWord(ch)) // 汉字或韩文
					total += 2;
				else if (char.IsLetterOrDigit(ch) || char.IsPunctuation(ch))
					total++;
				else
					total += 2;
			}
			return total;
		}

		/// <summary>
		/// 验证名字合法性
		/// </summary>
		public string VerifyName(string name, bool checkLegal = true, bool checkFormat = true)
		{
			// Format is checked first, so a too-short name reports Name_TooShort before any
			// pattern or filter error.
			string error = checkFormat ? CheckNameFormat(name,4, 12) : null;
			if (error != null)
				return error;
			error = RegexName(name);
			if (error != null)
				return error;
			if (checkLegal && !IsLegalName(name))
				return "Name_Ban";
			return null;
		}
		/// <summary>
		/// 验证阵容名称合法性
		/// </summary>
		public string VerifyTeamName(string name, bool checkLegal = true)
		{
			string error = CheckNameFormat(name, 1, 12);
			if (error != null)
				return error;
			error = RegexName(name);
			if (error != null)
				return error;
			// Reserved lineup names are refused even if they pass the word filter.
			if (IsSpecialTeamName(name))
				return "Name_System";
			if (checkLegal && !WordFilter.I.CheckName(name))
				return "Name_Ban";
			return null;
		}
		/// <summary>
		/// 验证联盟名称合法性
		/// </summary>
		public string VerifyLegionName(string name, bool checkLegal = true, bool checkFormat = true)
		{
			string error = checkFormat ? CheckNameFormat(name, 4, 14) : null;
			if (error != null)
				return error;
			error = RegexName(name);
			if (error != null)
				return error;
			if (checkLegal && !WordFilter.I.CheckName(name))
				return "Name_Ban";
			return null;
		}
		/// <summary>
		/// 验证联盟公告的合法性
		/// </summary>
		public string VerifyLegionNotice(string text, bool checkLegal = true)
		{
			if (CalcTextLength(text) > 80)
				return "Legion_Notice_TooLong";
			if (checkLegal && !WordFilter.I.CheckWord(text))
				return "Legion_Notice_Ban";
			return null;
		}
		/// <summary>
		/// 验证联盟标语的合法性
		/// </summary>
		public string VerifyLegionSlogan(string text, bool checkLegal = true)
		{
			// An empty slogan is allowed; only non-empty text must weigh between 4 and 40.
			if (string.IsNullOrEmpty(text))
				return null;
			int length = CalcTextLength(text);
			if (length < 4)
				return "Legion_Slogan_TooShort";
			if (length > 40)
				return "Legion_Slogan_TooLong";
			if (checkLegal && !WordFilter.I.CheckWord(text))
				return "Legion_Slogan_Ban";
			return null;
		}
		/// <summary>
		/// 验证英雄评论的合法性
		/// </summary>
		public string VerifyHeroComment(string text, bool checkLegal = true)
		{
			if (string.IsNullOrEmpty(text))
				return null;
			if (CalcTextLength(text) > 100)
				return "Hero_Comment_TooLong";
			if (checkLegal && !WordFilter.I.CheckWord(text))
				return "Hero_Comment_Ban";
			return null;
		}
		/// <summary>
		/// 验证养成方案名字合法性
		/// </summary>
		public string VerifyHeroSpiritPlanName(string name, bool checkLegal = true)
		{
			// Plan names have no length check, only the character pattern and the word filter.
			string error = RegexName(name);
			if (error != null)
				return error;
			if (checkLegal && !WordFilter.I.CheckName(name))
				return "Name_Ban";
			return null;
		}
	}
}
