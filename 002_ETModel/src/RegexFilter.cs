using System.Text.RegularExpressions;

namespace ETModel
{
	/// <summary>
	/// Sensitive-content filter from one regular expression, usually an alternation of the
	/// entries joined by '|'. Matching ignores case.
	/// </summary>
	public class RegexFilter
	{
		private Regex m_Regex;

		/// <summary>
		/// Compiles the pattern, so a bad pattern throws here (callers use this to validate text
		/// before storing it). An empty or null pattern matches nothing.
		/// </summary>
		public void Init(string pattern)
		{
			this.m_Regex = string.IsNullOrEmpty(pattern)? null : new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
		}

		public bool IsMatch(string text)
		{
			Regex regex = this.m_Regex;
			return regex != null && !string.IsNullOrEmpty(text) && regex.IsMatch(text);
		}

		/// <summary>
		/// Replaces each match with as many '*' as it has characters.
		/// </summary>
		public string Replace(string text)
		{
			Regex regex = this.m_Regex;
			if (regex == null || string.IsNullOrEmpty(text))
			{
				return text;
			}
			return regex.Replace(text, m => new string('*', m.Length));
		}
	}
}
