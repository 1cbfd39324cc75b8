using System;
using System.Collections.Generic;
using System.Text;

namespace ETModel
{
	/// <summary>
	/// Telnet protocol bytes and the line terminal of a TelnetClient.
	/// </summary>
	public static class Telnet
	{
		public const byte TN_IAC = 255;
		public const byte TN_DONT = 254;
		public const byte TN_DO = 253;
		public const byte TN_WONT = 252;
		public const byte TN_WILL = 251;
		public const byte TN_SB = 250;
		public const byte TN_SE = 240;

		public static class Constants
		{
			public const byte IAC = TN_IAC;
		}

		/// <summary>
		/// Edits one input line with server-side echo (stars while masked) and hands each finished
		/// line to the handler. Keys: Enter ends the line (CR LF, CR NUL or a lone CR or LF),
		/// Backspace/Delete erase before the cursor, arrows move the cursor or walk the history,
		/// Ctrl+A clears the screen, Ctrl+B deletes from the cursor to the origin, Ctrl+D from the
		/// cursor to the end, Ctrl+W moves the cursor to the middle, F1 sends "help". Input that
		/// arrives while a command is executing is dropped.
		/// </summary>
		public class Terminal
		{
			public const string NewLine = "\r\n";

			public static readonly byte[] NewLineBytes = Encoding.ASCII.GetBytes(NewLine);

			private const byte ESC = 27;

			private readonly TelnetWriter m_Writer;
			private readonly Action<string> m_Handler;
			private readonly StringBuilder m_Line = new StringBuilder();
			private readonly List<string> m_History = new List<string>();
			private readonly char[] m_Chars = new char[2];
			private Encoding m_Encoding = Encoding.UTF8;
			private Decoder m_Decoder = Encoding.UTF8.GetDecoder();
			private string m_Prompt = string.Empty;
			private int m_Cursor;
			private int m_HistoryIndex;
			private bool m_Masked;
			private bool m_AfterCR;

			public string Type { get; private set; } = string.Empty;
			public int Width { get; private set; } = 80;
			public int Height { get; private set; } = 24;
			public bool Executing { get; set; }

			public Terminal(TelnetWriter writer, Action<string> handler)
			{
				this.m_Writer = writer;
				this.m_Handler = handler;
			}

			public byte[] GetBytes(string text)
			{
				return this.m_Encoding.GetBytes(text);
			}

			/// <summary>
			/// A code page number (936) or a name (gbk, utf-8); an unknown one throws and keeps the
			/// current charset.
			/// </summary>
			public void SetCharset(string charset)
			{
				Encoding encoding = int.TryParse(charset, out int codePage)? Encoding.GetEncoding(codePage) : Encoding.GetEncoding(charset);
				this.m_Encoding = encoding;
				this.m_Decoder = encoding.GetDecoder();
			}

			public void SetSize(int width, int height)
			{
				this.Width = width;
				this.Height = height;
			}

			public void SetType(string type)
			{
				this.Type = type;
			}

			/// <summary>
			/// Sets the prompt and shows it with the line typed so far.
			/// </summary>
			public void SetPrompt(string prompt)
			{
				this.m_Prompt = prompt;
				this.Prompt();
			}

			public void Mask(bool mask)
			{
				this.m_Masked = mask;
			}

			public void Prompt()
			{
				this.Redraw();
			}

			public void AddHistory(string text)
			{
				if (text.Length > 0 && (this.m_History.Count == 0 || this.m_History[this.m_History.Count - 1] != text))
				{
					this.m_History.Add(text);
				}
				this.m_HistoryIndex = this.m_History.Count;
			}

			/// <summary>
			/// A data byte that came escaped as IAC IAC.
			/// </summary>
			public void Add(byte b)
			{
				this.InputByte(b);
			}

			/// <summary>
			/// Takes one key from reader. False leaves an escape sequence that is not complete yet
			/// for the next read.
			/// </summary>
			public bool Input(TelnetReader reader)
			{
				byte b = reader.Peek(0);
				if (this.Executing)
				{
					reader.Seek(1);
					return true;
				}
				if (b != ESC)
				{
					reader.Seek(1);
					this.InputByte(b);
					return true;
				}

				if (reader.Count < 3)
				{
					return false;
				}
				byte kind = reader.Peek(1);
				byte key = reader.Peek(2);
				if (kind == (byte) '[' && key >= (byte) '0' && key <= (byte) '9')
				{
					// ESC [ parameters final: ESC [ 11 ~ is F1, ESC [ 3 ~ Delete; others are skipped
					int end = 2;
					while (end < reader.Count && (reader.Peek(end) < 0x40 || reader.Peek(end) > 0x7E))
					{
						++end;
					}
					if (end == reader.Count)
					{
						return false;
					}
					string code = Encoding.ASCII.GetString(reader.Buffer, reader.Offset + 2, end - 1);
					reader.Seek(end + 1);
					if (code == "11~")
					{
						this.Submit("help");
					}
					else if (code == "3~")
					{
						this.Delete(this.m_Cursor, this.m_Cursor + 1);
					}
					return true;
				}

				reader.Seek(3);
				if (kind != (byte) '[' && kind != (byte) 'O')
				{
					return true;
				}
				switch ((char) key)
				{
					case 'A':
						this.Recall(-1);
						break;
					case 'B':
						this.Recall(1);
						break;
					case 'C':
						this.MoveTo(this.m_Cursor + 1);
						break;
					case 'D':
						this.MoveTo(this.m_Cursor - 1);
						break;
					case 'P':
						this.Submit("help");
						break;
				}
				return true;
			}

			private void InputByte(byte b)
			{
				bool afterCR = this.m_AfterCR;
				this.m_AfterCR = b == '\r';
				switch (b)
				{
					case (byte) '\r':
						this.Submit(null);
						return;
					case (byte) '\n':
					case 0:
						if (!afterCR)
						{
							this.Submit(null);
						}
						return;
					case 8:
					case 127:
						this.Delete(this.m_Cursor - 1, this.m_Cursor);
						return;
					case 1: // Ctrl+A
						this.Write("\x1b[2J\x1b[H");
						this.Redraw();
						return;
					case 2: // Ctrl+B
						this.Delete(0, this.m_Cursor);
						return;
					case 4: // Ctrl+D
						this.Delete(this.m_Cursor, this.m_Line.Length);
						return;
					case 23: // Ctrl+W
						this.MoveTo(this.m_Line.Length / 2);
						return;
				}
				if (b < 32)
				{
					return;
				}

				int count = this.m_Decoder.GetChars(new[] { b }, 0, 1, this.m_Chars, 0);
				if (count == 0)
				{
					return;
				}
				this.m_Line.Insert(this.m_Cursor, this.m_Chars, 0, count);
				this.m_Cursor += count;
				this.Redraw();
			}

			/// <summary>
			/// Ends the line (or sends text in its place) and hands it to the handler.
			/// </summary>
			private void Submit(string text)
			{
				string line = text ?? this.m_Line.ToString();
				this.m_Line.Clear();
				this.m_Cursor = 0;
				this.m_HistoryIndex = this.m_History.Count;
				this.Write(NewLine);
				this.m_Handler(line);
			}

			private void Delete(int begin, int end)
			{
				begin = Math.Max(begin, 0);
				end = Math.Min(end, this.m_Line.Length);
				if (begin >= end)
				{
					return;
				}
				this.m_Line.Remove(begin, end - begin);
				this.m_Cursor = begin;
				this.Redraw();
			}

			private void MoveTo(int cursor)
			{
				this.m_Cursor = Math.Clamp(cursor, 0, this.m_Line.Length);
				this.Redraw();
			}

			private void Recall(int step)
			{
				int index = this.m_HistoryIndex + step;
				if (index < 0 || index > this.m_History.Count)
				{
					return;
				}
				this.m_HistoryIndex = index;
				this.m_Line.Clear();
				if (index < this.m_History.Count)
				{
					this.m_Line.Append(this.m_History[index]);
				}
				this.m_Cursor = this.m_Line.Length;
				this.Redraw();
			}

			/// <summary>
			/// Rewrites the current row as prompt and line, then puts the cursor back in place; wide
			/// (CJK) characters take two columns.
			/// </summary>
			private void Redraw()
			{
				string shown = this.m_Masked? new string('*', this.m_Line.Length) : this.m_Line.ToString();
				StringBuilder builder = new StringBuilder("\r\x1b[K");
				builder.Append(this.m_Prompt);
				builder.Append(shown);
				int back = 0;
				for (int i = this.m_Cursor; i < shown.Length; ++i)
				{
					back += shown[i] >= 0x1100? 2 : 1;
				}
				if (back > 0)
				{
					builder.Append($"\x1b[{back}D");
				}
				this.Write(builder.ToString());
			}

			private void Write(string text)
			{
				this.m_Writer.Write(this.GetBytes(text));
			}
		}
	}
}
