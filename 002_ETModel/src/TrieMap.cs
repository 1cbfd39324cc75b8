using System;
using System.Collections.Generic;
using System.Text;

namespace ETModel
{
	/// <summary>
	/// Trie映射
	/// </summary>
	public class TrieMap<T>
	{
		/// <summary>
		/// 根节点
		/// </summary>
		public readonly TrieMapNode<T> Root;

		/// <summary>
		/// 忽略大小写
		/// </summary>
		public readonly bool IgnoreCase;

		/// <summary>
		/// 分隔符
		/// </summary>
		public readonly char Separator;

		/// <summary>
		/// 备用分隔符
		/// </summary>
		public readonly char AltSeparator;

		internal const char NullChar = '\0';

		/// <summary>
		/// Default Constructor
		/// </summary>
		/// <param name="ignoreCase"></param>
		public TrieMap(bool ignoreCase = false) : this(NullChar, NullChar, ignoreCase) { }

		/// <summary>
		/// Constructor with separator.
		/// </summary>
		/// <param name="separator"></param>
		/// <param name="ignoreCase"></param>
		public TrieMap(char separator, bool ignoreCase = false) : this(separator, NullChar, ignoreCase) { }


		/// <summary>
		/// Constructor with separator and alt-separator.
		/// </summary>
		/// <param name="separator"></param>
		/// <param name="altSeparator"></param>
		/// <param name="ignoreCase"></param>
		public TrieMap(char separator, char altSeparator, bool ignoreCase = false)
		{
			this.IgnoreCase = ignoreCase;
			this.Root = new TrieMapNode<T>(NullChar, this, null);
			this.Separator = separator;
			this.AltSeparator = altSeparator;
		}

		/// <summary>
		/// 添加单词到树中
		/// </summary>
		/// <param name="word">单词，非空</param>
		/// <param name="value">与单词关联的值</param>
		public void Add(string word, T value)
		{
			if (word == null)
				throw new ArgumentNullException(nameof(word));
			InternalInsertNode(word, 0, word.Length, value, Separator, AltSeparator);
		}

		/// <summary>
		/// 添加单词到树中
		/// </summary>
		/// <param name="word">单词，非空</param>
		/// <param name="startIndex">起始索引</param>
		/// <param name="length">单词长度</param>
		/// <param name="value">与单词关联的值</param>
		public void Add(string word, int startIndex, int length, T value)
		{
			if (word == null)
				throw new ArgumentNullException(nameof(word));
			if (startIndex + length > word.Length)
				throw new ArgumentOutOfRangeException(nameof(length), $"{nameof(startIndex)}+{nameof(length)} must not greater then {nameof(word)}.Length");
			InternalInsertNode(word, startIndex, length, value, Separator, AltSeparator);
		}

		/// <summary>
		/// 查找单词关联的值
		/// </summary>
		/// <param name="word"></param>
		/// <returns></returns>
		public T Find(string word)
		{
			if (word == null)
				throw new ArgumentNullException(nameof(word));
			var node = InternalFindNode(word, 0, word.Length);
			if (node != null)
				return node.Value;
			return default(T);
		}

		/// <summary>
		/// 查找单词关联的值
		/// </summary>
		/// <param name="word"></param>
		/// <param name="startIndex"></param>
		/// <param name="length"></param>
		/// <returns></returns>
		public T Find(string word, int startIndex, int length)
		{
			if (word == null)
				throw new ArgumentNullException(nameof(word));
			if (startIndex + length > word.Length)
				throw new ArgumentOutOfRangeException(nameof(length), $"{nameof(startIndex)}+{nameof(length)} must not greater then {nameof(word)}.Length");
			var node = InternalFindNode(word, startIndex, length);
			if (node != null)
				return node.Value;
			return default(T);
		}

		public TrieMapNode<T> FindNode(string word)
		{
			if (word == null)
				throw new ArgumentNullException(nameof(word));
			return FindNode(Root, word, 0, word.Length, Separator, AltSeparator);
		}
		public TrieMapNode<T> FindNode(string word, int startIndex, int length)
		{
			return FindNode(Root, word, startIndex, length, Separator, AltSeparator);
		}

		public static TrieMapNode<T> FindNode(TrieMapNode<T> root, string word, int startIndex, int length, char separator = NullChar, char altSeparator = NullChar)
		{
			if (root == null)
				throw new ArgumentNullException(nameof(root));
			if (word == null)
				throw new ArgumentNullException(nameof(word));
			return InternalFindNode(root, word, startIndex, length, separator, altSeparator);
		}

		/// <summary>
		/// 获取树中的所有单词关联的值
		/// </summary>
		/// <returns></returns>
		public IEnumerable<TrieMapNode<T>> GetNodes()
		{
			return Root.GetTerminalNodes();
		}

		/// <summary>
		/// 枚举树中的所有单词关联的值
		/// </summary>
		/// <returns></returns>
		public IEnumerator<T> GetEnumerator()
		{
			foreach (var node in Root.GetTerminalNodes())
			{
				yield return node.Value;
			}
		}

		/// <summary>
		/// 清空树
		/// </summary>
		public void Clear()
		{
			Root.Clear();
		}

		#region IDictionary拓展方法
		/// <summary>
		/// 根据指定的Key访问其对应的Value
		/// </summary>
		public T this[string key]
		{
			get => Find(key);
			set => Add(key, value);
		}
		/// <summary>
		/// 是否包含指定的Key
		/// </summary>
		public bool ContainsKey(string key)
		{
			return FindNode(key) != null;
		}

		/// <summary>
		/// 删除指定Key的元素
		/// </summary>
		public bool Remove(string key)
		{
			var node = FindNode(key);
			if (node != null)
			{
				node.Remove();
				return true;
			}
			return false;
		}

		/// <summary>
		/// 使用Key查找对应的Value
		/// </summary>
		public bool TryGetValue(string key, out T value)
		{
			value = default(T);
			var node = FindNode(key);
			if (node != null)
			{
				value = node.Value;
				return true;
			}
			return false;
		}

		#endregion

		#region private method
		TrieMapNode<T> InternalFindNode(string word, int startIndex, int length)
		{
			return InternalFindNode(Root, word, startIndex, length, Separator, AltSeparator);
		}

		static TrieMapNode<T> InternalFindNode(TrieMapNode<T> node, string word, int startIndex, int length, char separator, char altSeparator)
		{
			// A zero or negative length finds nothing, so an empty key is never found.
			if (length <= 0)
				return null;
			// length becomes the exclusive end index, e.g. start 3 and length 4 scan indexes 3 to
			// 6.
			length = startIndex + length;
			for (int j = startIndex; j < length; ++j)
			{
				var c = word[j];
				// Separators consume no node; the prefix before one must itself be a stored key,
				// or the path is treated as not found.
				if (c == separator || c == altSeparator)
				{
					// invalid status
					if (!node.IsTerminal)
						return null;
					continue;
				}

				node = node.Get(c);
				if (node == null)
				{
					// A missing character leaves node null, which is reported as not found below.
					break;
				}
			}

			// Only separators leaves node at the root, which counts as not found, as does a
			// node that only lies on the path of a longer key.
			if (node == null || node.IsRoot || !node.IsTerminal)
				return null;

			return node;
		}

		void InternalInsertNode(string word, int startIndex, int length, T value, char separator, char altSeparator)
		{
			if (length <= 0)
				throw new ArgumentOutOfRangeException(nameof(length));

			// A key of only separators inserts nothing and stores no value.
			bool set = false;
			var node = this.Root;
			length = startIndex + length;

			for (int j = startIndex; j < length; ++j)
			{
				var c = word[j];
				if (c == separator || c == altSeparator)
					continue;

				set = true;
				// Intermediate nodes are created without a value; only the final node is marked
				// terminal, and adding the same key again replaces its value.
				node = node.GetOrCreate(c);
			}

			if (set)
			{
				node.Set(true, value);
			}
		}
		#endregion

		public string DebugTrace()
		{
			var builder = new StringBuilder();
			foreach (var node in this.GetNodes())
			{
				builder.AppendLine(node.Word);
			}
			return builder.ToString();
		}
	}
}
