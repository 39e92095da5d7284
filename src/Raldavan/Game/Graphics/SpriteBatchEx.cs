using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Raldavan.Utils;

namespace Raldavan.Game.Graphics
{
	/// <summary>
	/// Обеспечивает интерфейс для пакетной отрисовки спрайтов,
	/// примитивных фигур и строк с помощью максимально возможной
	/// эффективности.
	/// </summary>
	public class SpriteBatchEx : SpriteBatch
	{
		/// <summary>
		/// This is a 1×1 white texture, created lazily on first use. Scaling and tinting it draws
		/// every line and rectangle.
		/// </summary>
		private Texture2D _pixel;

		public SpriteBatchEx(GraphicsDevice graphicsDevice)
			: base(graphicsDevice)
		{
		}

		#region DrawLine(s)

		/// <summary>
		/// Рисует отрезок по двум точкам.
		/// </summary>
		/// <param name="x1">Координата X первой точки.</param>
		/// <param name="y1">Координата Y первой точки.</param>
		/// <param name="x2">Координата X второй точки.</param>
		/// <param name="y2">Координата Y второй точки.</param>
		/// <param name="color">Цвет отрезка.</param>
		public void DrawLine(float x1, float y1, float x2, float y2, Color color)
		{
			DrawLine(new Vector2(x1, y1), new Vector2(x2, y2), color, 1);
		}

		/// <summary>
		/// Рисует отрезок по двум точкам.
		/// </summary>
		/// <param name="x1">Координата X первой точки.</param>
		/// <param name="y1">Координата Y первой точки.</param>
		/// <param name="x2">Координата X второй точки.</param>
		/// <param name="y2">Координата Y второй точки.</param>
		/// <param name="color">Цвет отрезка.</param>
		/// <param name="thickness">Толщина отрезка в пикселях.</param>
		public void DrawLine(float x1, float y1, float x2, float y2, Color color, float thickness)
		{
			DrawLine(new Vector2(x1, y1), new Vector2(x2, y2), color, thickness);
		}

		/// <summary>
		/// Рисует отрезок по двум точкам.
		/// </summary>
		/// <param name="point1">Первая точка на поверхности.</param>
		/// <param name="point2">Вторая точка на поверхности.</param>
		/// <param name="color">Цвет отрезка.</param>
		public void DrawLine(Vector2 point1, Vector2 point2, Color color)
		{
			DrawLine(point1, point2, color, 1);
		}

		/// <summary>
		/// Рисует отрезок по двум точкам.
		/// </summary>
		/// <param name="point1">Первая точка на поверхности.</param>
		/// <param name="point2">Вторая точка на поверхности.</param>
		/// <param name="color">Цвет отрезка.</param>
		/// <param name="thickness">Толщина отрезка в пикселях.</param>
		public void DrawLine(Vector2 point1, Vector2 point2, Color color, float thickness)
		{
			// Вычисляем длину отрезка
			var length = Vector2.Distance(point1, point2);

			// Вычисляем угол наклона
			var angle = (float)Math.Atan2(point2.Y - point1.Y, point2.X - point1.X);

			// The line is drawn from point1 along the angle. For (0,0)→(3,4) this gives length 5
			// and angle atan2(4,3) ≈ 0.927 rad.
			DrawLine(point1, length, angle, color, thickness);
		}

		/// <summary>
		/// Рисует отрезок по точке, длине и углу.
		/// </summary>
		/// <param name="point">Точка на поверхности.</param>
		/// <param name="length">Длина отрезка.</param>
		/// <param name="angle">Угол наклона.</param>
		/// <param name="color">Цвет отрезка.</param>
		public void DrawLine(Vector2 point, float length, float angle, Color color)
		{
			DrawLine(point, length, angle, color, 1);
		}

		/// <summary>
		/// Рисует отрезок по точке, длине и углу.
		/// </summary>
		/// <param name="point">Точка на поверхности.</param>
		/// <param name="length">Длина отрезка.</param>
		/// <param name="angle">Угол наклона.</param>
		/// <param name="color">Цвет отрезка.</param>
		/// <param name="thickness">Толщина отрезка в пикселях.</param>
		public void DrawLine(Vector2 point, float length, float angle, Color color, float thickness)
		{
			// The pixel texture needs the GraphicsDevice, so it is created on first draw rather
			// than in the constructor.
			if (_pixel == null)
			{
				//NOTE: Создаём пиксель при необходимости.
				CreateThePixel();
			}

			//NOTE: Рисуем отрезок тупо масштабируя спрайт пикселя.
			Draw(_pixel, point, null, color, angle, Vector2.Zero, new Vector2(length, thickness), SpriteEffects.None, 0);
		}

		#endregion

		#region FillRectangle(s)

		/// <summary>
		/// Создаёт пиксель при необходимости.
		/// </summary>
		private void CreateThePixel()
		{
			// A single white pixel lets the tint color pass through unchanged.
			_pixel = new Texture2D(base.GraphicsDevice, 1, 1, false, SurfaceFormat.Color);
			_pixel.SetData(new[] { Color.White });
		}

		public void FillRectangle(Rectangle rect, Color color)
		{
			if (_pixel == null)
			{
				//NOTE: Создаём пиксель при необходимости.
				CreateThePixel();
			}
			// With a destination rectangle, the 1×1 source is stretched to rect's size.
			Draw(_pixel, rect, color);
		}

		public void FillRectangle(Rectangle rect, Color color, float angle)
		{
			if (_pixel == null)
			{
				//NOTE: Создаём пиксель при необходимости.
				CreateThePixel();
			}

			// The rotation origin is Vector2.Zero, so the rectangle rotates around its top-left
			// corner rather than its center.
			Draw(_pixel, rect, null, color, angle, Vector2.Zero, SpriteEffects.None, 0.0f);
		}

		public void FillRectangle(Vector2 location, Vector2 size, Color color)
		{
			FillRectangle(location, size, color, 0);
		}

		public void FillRectangle(Vector2 location, Vector2 size, Color color, float angle)
		{
			if (_pixel == null)
			{
				//NOTE: Создаём пиксель при необходимости.
				CreateThePixel();
			}

			// The scale equals size because the source texture is 1×1. For example, a size of
			// (20,5) gives a 20×5 rectangle.
			Draw(_pixel,
				location,
				null,
				color,
				angle,
				Vector2.Zero,
				size,
				SpriteEffects.None,
				0.0f);
		}

		public void FillRectangle(float x, float y, float w, float h, Color color)
		{
			FillRectangle(new Vector2(x, y), new Vector2(w, h), color, 0);
		}

		public void FillRectangle(float x, float y, float w, float h, Color color, float angle)
		{
			FillRectangle(new Vector2(x, y), new Vector2(w, h), color, angle);
		}

		#endregion
	}
}
