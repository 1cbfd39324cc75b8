namespace ETHotfix
{
	/// <summary>
	/// A square board of side Side, its cells numbered 1..Side*Side row by row. Each Get returns the
	/// numbers of one line through the given cell: its row, its column, the main diagonal
	/// (top-left to bottom-right) or the other diagonal (top-right to bottom-left). A cell that is
	/// not on a diagonal gets an empty line for it.
	/// </summary>
	public class PuzzleRule
	{
		public readonly int Side;

		public PuzzleRule(int side)
		{
			this.Side = side;
		}

		public int[] GetRow(int no)
		{
			int row = (no - 1) / this.Side;
			int[] line = new int[this.Side];
			for (int i = 0; i < this.Side; i++)
			{
				line[i] = row * this.Side + i + 1;
			}
			return line;
		}

		public int[] GetColumn(int no)
		{
			int column = (no - 1) % this.Side;
			int[] line = new int[this.Side];
			for (int i = 0; i < this.Side; i++)
			{
				line[i] = i * this.Side + column + 1;
			}
			return line;
		}

		public int[] GetDiagonal(int no)
		{
			if ((no - 1) / this.Side != (no - 1) % this.Side)
			{
				return new int[0];
			}
			int[] line = new int[this.Side];
			for (int i = 0; i < this.Side; i++)
			{
				line[i] = i * this.Side + i + 1;
			}
			return line;
		}

		public int[] GetDiagonalX(int no)
		{
			if ((no - 1) / this.Side + (no - 1) % this.Side != this.Side - 1)
			{
				return new int[0];
			}
			int[] line = new int[this.Side];
			for (int i = 0; i < this.Side; i++)
			{
				line[i] = i * this.Side + (this.Side - 1 - i) + 1;
			}
			return line;
		}
	}
}
