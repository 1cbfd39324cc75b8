namespace ETModel
{
	/// <summary>
	/// A keyed Feistel network over 32-bit values: the two 16-bit halves are mixed for the given
	/// number of rounds, so every input maps to a distinct output (a permutation of uint).
	/// </summary>
	public class FeistelCipher
	{
		private readonly uint m_Key;
		private readonly int m_Rounds;

		public FeistelCipher(uint key, int rounds)
		{
			m_Key = key;
			m_Rounds = rounds;
		}

		public uint Encrypt(uint value)
		{
			uint left = value >> 16;
			uint right = value & 0xFFFF;
			for (int i = 0; i < m_Rounds; i++)
			{
				uint next = left ^ Round(right, i);
				left = right;
				right = next;
			}
			return (left << 16) | right;
		}

		private uint Round(uint half, int round)
		{
			uint x = (half ^ m_Key ^ (uint)round * 0x9E3779B9) * 0x45D9F3B;
			x ^= x >> 16;
			return x & 0xFFFF;
		}
	}
}
