using System;

namespace Raldavan.Game.Graphics
{
	/// <summary>
	/// Анимация на основе последовательности кадров.
	/// </summary>
	public class Animation : ICloneable
	{
		/// <summary>
		/// Текущий кадр.
		/// </summary>
		public Texture2DRef CurrentFrame { get; private set; }

		/// <summary>
		/// Массив текстурок, используемых в качестве кадров.
		/// </summary>
		private Texture2DRef[] _frames;

		/// <summary>
		/// Продолжительность всей анимации в секундах.
		/// </summary>
		private double _duration;

		/// <summary>
		/// Продолжительность одного кадра в секундах.
		/// </summary>
		private double _frameDuration;

		/// <summary>
		/// Общее время в секундах, потраченное на обновления.
		/// </summary>
		private double _totalTime;

		/// <summary>
		/// The clone gets the same frames array, not a copy. Replaying _totalTime through Update
		/// brings it to the same frame.
		/// </summary>
		public object Clone()
		{
			var clone = new Animation(_duration, _frames);
			clone.Update(_totalTime);
			return clone;
		}

		/// <summary>
		/// Инициализирует новый экземпляр <see cref="Animation"/>.
		/// </summary>
		/// <param name="duration">Продолжительность всей анимации.</param>
		/// <param name="frames">Кадры.</param>
		public Animation(double duration, Texture2DRef[] frames)
		{
			_duration = duration;
			// Duration is split evenly across the frames. For example, 1.0 s over 4 frames gives
			// 0.25 s per frame.
			_frameDuration = duration / frames.Length;
			_frames = frames;

			// An empty frames array throws here.
			CurrentFrame = frames[0];
		}

		/// <summary>
		/// Обновляет анимацию.
		/// </summary>
		/// <param name="elapsedTime">Прошедшее с момента последнего обновления время в секундах.</param>
		public void Update(double elapsedTime)
		{
			_totalTime += elapsedTime;
			// The animation loops. With 0.25 s frames and 4 frames, a total of 1.3 s gives index 5
			// % 4 = 1.
			CurrentFrame = _frames[(int)(_totalTime / _frameDuration) % _frames.Length];
		}

		public Animation Restart()
		{
			_totalTime = 0;
			CurrentFrame = _frames[0];
			return this;
		}
	}
}
