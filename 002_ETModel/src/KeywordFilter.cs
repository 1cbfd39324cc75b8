using System;
using System.Text;

namespace ETModel
{
	/// <summary>
	/// Sensitive-content filter from a plain word list: a text is caught when any listed word
	/// occurs anywhere in it, ignoring case.
	/// </summary>
	public class KeywordFilter
	{
		private static readonly char[] s_Separators = { '|', '\n', '\r' };

		private TrieMap<string> m_Words = new TrieMap<string>(true);

		/// <summary>
		/// Replaces the list with the words of the text, one per line or joined by '|'; blanks
		/// around a word are dropped and empty entries skipped.
		/// </summary>
		public void Init(string text)
		{
			var words = new TrieMap<string>(true);
			if (!string.IsNullOrEmpty(text))
			{
				foreach (string entry in text.Split(s_Separators, StringSplitOptions.RemoveEmptyEntries))
				{
					string word = entry.Trim();
					if (word.Length > 0)
					{
						words.Add(word, word);
					}
				}
			}
			this.m_Words = words;
		}

		public bool IsMatch(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return false;
			}
			TrieMap<string> words = this.m_Words;
			for (int i = 0; i < text.Length; i++)
			{
				if (MatchLength(words, text, i) > 0)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Replaces each occurrence (the longest word starting at a position) with as many '*' as
		/// it has characters.
		/// </summary>
		public string Replace(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return text;
			}
			TrieMap<string> words = this.m_Words;
			StringBuilder sb = null;
			for (int i = 0; i < text.Length;)
			{
				int length = MatchLength(words, text, i);
				if (length > 0)
				{
					sb ??= new StringBuilder(text);
					for (int j = i; j < i + length; j++)
					{
						sb[j] = '*';
					}
					i += length;
				}
				else
				{
					i++;
				}
			}
			return sb == null? text : sb.ToString();
		}

		/// <summary>
		/// Length of the longest listed word that starts at index, or 0.
		/// </summary>
		private static int MatchLength(TrieMap<string> words, string text, int index)
		{
			int length = 0;
			TrieMapNode<string> node = words.Root;
			for (int i = index; i < text.Length; i++)
			{
				node = node.Get(text[i]);
				if (node == null)
				{
					break;
				}
				if (node.IsTerminal)
				{
					length = i - index + 1;
				}
			}
			return length;
		}
	}
}
