using System.Collections.Generic;
using System.Text;

namespace ETModel
{
	/// <summary>
	/// One character of a TrieMap key. A node whose path spells a whole key is terminal and holds
	/// that key's value; with IgnoreCase the characters are stored lower-cased.
	/// </summary>
	public class TrieMapNode<T>
	{
		public readonly char Char;

		public readonly TrieMap<T> Map;

		public readonly TrieMapNode<T> Parent;

		public bool IsTerminal { get; private set; }

		public T Value { get; private set; }

		public bool IsRoot => this.Parent == null;

		private readonly Dictionary<char, TrieMapNode<T>> m_Children = new Dictionary<char, TrieMapNode<T>>();

		public TrieMapNode(char c, TrieMap<T> map, TrieMapNode<T> parent)
		{
			this.Char = c;
			this.Map = map;
			this.Parent = parent;
		}

		/// <summary>
		/// The key spelled from the root down to this node, separators left out.
		/// </summary>
		public string Word
		{
			get
			{
				var builder = new StringBuilder();
				for (var node = this; !node.IsRoot; node = node.Parent)
				{
					builder.Insert(0, node.Char);
				}
				return builder.ToString();
			}
		}

		public TrieMapNode<T> Get(char c)
		{
			this.m_Children.TryGetValue(this.Normalize(c), out var child);
			return child;
		}

		public TrieMapNode<T> GetOrCreate(char c)
		{
			c = this.Normalize(c);
			if (!this.m_Children.TryGetValue(c, out var child))
			{
				child = new TrieMapNode<T>(c, this.Map, this);
				this.m_Children.Add(c, child);
			}
			return child;
		}

		public void Set(bool terminal, T value)
		{
			this.IsTerminal = terminal;
			this.Value = value;
		}

		/// <summary>
		/// Drops this node's key; nodes left with neither a key nor children are cut from the tree.
		/// </summary>
		public void Remove()
		{
			this.Set(false, default);
			var node = this;
			while (!node.IsRoot && !node.IsTerminal && node.m_Children.Count == 0)
			{
				node.Parent.m_Children.Remove(node.Char);
				node = node.Parent;
			}
		}

		public void Clear()
		{
			this.m_Children.Clear();
			this.Set(false, default);
		}

		/// <summary>
		/// This node and every node below it that ends a key, parents before children.
		/// </summary>
		public IEnumerable<TrieMapNode<T>> GetTerminalNodes()
		{
			var stack = new Stack<TrieMapNode<T>>();
			stack.Push(this);
			while (stack.Count > 0)
			{
				var node = stack.Pop();
				if (node.IsTerminal)
				{
					yield return node;
				}
				foreach (var child in node.m_Children.Values)
				{
					stack.Push(child);
				}
			}
		}

		private char Normalize(char c)
		{
			return this.Map.IgnoreCase ? char.ToLowerInvariant(c) : c;
		}
	}
}
