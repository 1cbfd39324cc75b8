namespace ETModel
{
	/// <summary>
	/// The sensitive-word checks used for names and chat. The lists are loaded by
	/// WordFilterSystem.LoadFilter (BanNames/BanWords are word lists, RegexNames/RegexWords/
	/// RegexFraud are regular expressions); an unloaded list catches nothing.
	/// </summary>
	public class WordFilter
	{
		public static readonly WordFilter I = new WordFilter();

		public readonly KeywordFilter BanName = new KeywordFilter();
		public readonly KeywordFilter BanWord = new KeywordFilter();
		public readonly RegexFilter RegexName = new RegexFilter();
		public readonly RegexFilter RegexWord = new RegexFilter();
		public readonly RegexFilter RegexFraud = new RegexFilter();

		/// <summary>
		/// True when the name hits neither the name lists nor the word lists.
		/// </summary>
		public bool CheckName(string name)
		{
			return !this.BanName.IsMatch(name) && !this.RegexName.IsMatch(name) && this.CheckWord(name);
		}

		/// <summary>
		/// True when the text hits neither word list.
		/// </summary>
		public bool CheckWord(string text)
		{
			return !this.BanWord.IsMatch(text) && !this.RegexWord.IsMatch(text);
		}

		/// <summary>
		/// True when the text does not look like fraud (RegexFraud).
		/// </summary>
		public bool CheckFraud(string text)
		{
			return !this.RegexFraud.IsMatch(text);
		}

		/// <summary>
		/// The text with every hit of the word lists masked by '*'.
		/// </summary>
		public string Filter(string text)
		{
			return this.RegexWord.Replace(this.BanWord.Replace(text));
		}
	}
}
