using System;
using System.Runtime.CompilerServices;

namespace Raldavan.Game.Utils
{
	/// <summary>
	/// Линейный конгруэнтный генератор псевдослучайных чисел.
	/// </summary>
	/// <remarks>
	/// Качество: низкое.
	/// </remarks>
	public class LCGRandomNumberGenerator : IRandomNumberGenerator, IReadOnlyRandomNumberGenerator
	{
		private long _x;

		private long _m;

		private long _a;

		private long _c;

		public int Generate(int min, int max)
		{
			// The state stays in [0, 2^32). For example, with x=0 the next x is 1, then 33798.
			// A negative seed leaves a negative remainder, so _m is added before the last modulo.
			_x = ((_a * _x + _c) % _m + _m) % _m;
			// The state is scaled to [min,max] by rounding, so the two ends come up about half as
			// often as the interior values.
			return min + (int)Math.Round((max - min) * ((double)_x / (_m - 1)));
		}

		public void SetRandseed(int randseed)
		{
			_x = randseed;
		}

		/// <summary>
		/// Инициализирует новый экземпляр <see cref="LCGRandomNumberGenerator"/>.
		/// </summary>
		public LCGRandomNumberGenerator()
			: this(0)
		{
		}

		public LCGRandomNumberGenerator(int randseed)
		{
			_x = randseed;
			// The modulus is 2^32.
			_m = (long)Math.Pow(2, 32);
			_a = 33797;
			_c = 1;
		}
	}
}
