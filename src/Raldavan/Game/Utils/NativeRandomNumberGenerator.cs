/*
 * Wraps System.Random. Generate passes max + 1 because Next's upper bound is exclusive, so
 * Generate(1, 6) yields 1 through 6. SetRandseed replaces the instance to restart a sequence.
 */
using System;

namespace Raldavan.Game.Utils
{
	public class NativeRandomNumberGenerator : IRandomNumberGenerator, IReadOnlyRandomNumberGenerator
	{
		private System.Random _random;

		public int Generate(int min, int max)
		{
			return _random.Next(min, max + 1);
		}

		public void SetRandseed(int randseed)
		{
			_random = new Random(randseed);
		}

		public NativeRandomNumberGenerator()
		{
			_random = new Random();
		}

		public NativeRandomNumberGenerator(int randseed)
		{
			_random = new Random(randseed);
		}
	}
}
