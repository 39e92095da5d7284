namespace Raldavan.Game.Utils
{
	/// <summary>
	/// Реализация генератора псевдослучайных чисел, построенного на основе алгоритма xorshift+.
	/// </summary>
	/// <remarks>
	/// Качество: высокое.
	/// https://en.wikipedia.org/wiki/Xorshift
	/// https://en.wikipedia.org/wiki/Xoroshiro128%2B - улучшенная версия 
	/// </remarks>
	public class XorShiftPlusRandomNumberGenerator : IRandomNumberGenerator, IReadOnlyRandomNumberGenerator
	{
		/// <summary>
		/// Two 64-bit words make up the 128-bit state. Both must not be zero, or the output is always
		/// zero.
		/// </summary>
		private ulong[] _state;

		/// <summary>
		/// Seeds from the clock, as NativeRandomNumberGenerator does; SetRandseed repeats a sequence.
		/// </summary>
		public XorShiftPlusRandomNumberGenerator()
			: this((ulong)System.DateTime.Now.Ticks, (ulong)System.Environment.TickCount64)
		{
		}

		/// <summary>
		/// Инииализирует генератор 128-битным сидом.
		/// </summary>
		public XorShiftPlusRandomNumberGenerator(ulong randseed1, ulong randseed2)
		{
			_state = new ulong[2];
			SetRandseed(randseed1, randseed2);
		}

		public ulong Generate()
		{
			ulong t = _state[0];
			ulong s = _state[1];

			_state[0] = s;
			t ^= t << 23;		// a
			// Shifts 23, 17 and 26 are the xorshift+ triple. The sum of the new and old second
			// word is the output.
			_state[1] = t ^ s ^ (t >> 17) ^ (s >> 26);	// b, c
			t = _state[1];

			return t + s;
		}

		public int Generate(int min, int max)
		{
			// Negative bounds become huge ulongs after the cast, so the range math only holds for
			// min and max ≥ 0.
			return (int)Generate((ulong)min, (ulong)max);
		}

		public ulong Generate(ulong min, ulong max)
		{
			// Modulo gives a slightly biased spread over an inclusive range. For example, min 1
			// and max 6 gives 1 + r % 6.
			return min + this.Generate() % (max - min + 1);
		}

		public void SetRandseed(int randseed)
		{
			// A single int is copied into all four 32-bit parts, so both state words are equal
			// unless it is zero.
			uint seed = (uint)randseed;
			SetRandseed(seed, seed, seed, seed);
		}

		/// <summary>
		/// Устанавливает 128-ми битный сид, разделяя его на 4 множества 32-битного целого.
		/// </summary>
		public void SetRandseed(uint rs1, uint rs2, uint rs3, uint rs4)
		{
			ulong first = rs1;
			// rs1 is the high half and rs2 the low half of the first word.
			first = (first << 32) | rs2;
			ulong second = rs3;
			second = (second << 32) | rs4;
			SetRandseed(first, second);
		}

		public void SetRandseed(ulong randseed1, ulong randseed2)
		{
			_state[0] = randseed1;
			// An all-zero seed would give an all-zero state, so the second word takes a fixed
			// non-zero value instead.
			_state[1] = randseed1 == 0 && randseed2 == 0 ? 0x9E3779B97F4A7C15UL : randseed2;
		}
	}
}
