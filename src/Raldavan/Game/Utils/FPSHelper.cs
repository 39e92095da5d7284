/*
 * Counts draws and, once a second or more of update time has built up, sets FPS to draws over that
 * time and restarts both counts.
 */
namespace Raldavan.Game.Utils
{
	/// <summary>
	/// Вычисляет FPS.
	/// </summary>
	public static class FPSHelper
	{
		private static double _time;

		private static long _draws;

		public static void CaptureUpdate(double elapsedTime)
		{
			_time += elapsedTime;
			if (_time >= 1)
			{
				// For example, 61 draws over 1.02 s gives 59, truncated.
				FPS = (long)(_draws / _time);
				_time = 0;
				_draws = 0;
			}
		}

		public static void CaptureDraw()
		{
			_draws++;
		}

		public static void Reset()
		{
			_draws = 0;
			_time = 0;
			FPS = 0;
		}

		public static long FPS { get; private set; }
	}
}
