/*
 * Splits a texture into a grid of equal cells and hands out Texture2DRef values pairing the
 * texture with one cell's source rectangle. Cells are numbered row by row, left to right, and
 * every rectangle is computed once in the constructor.
 */
using Microsoft.Xna.Framework.Graphics;

namespace Raldavan.Game.Graphics
{
	public class Texture2DAtlas
	{
		public readonly int Width;

		public readonly int Height;

		public readonly Texture2D Texture;

		private readonly int _columns;

		private readonly int _rows;

		private readonly Microsoft.Xna.Framework.Rectangle[] _sourceRectsCache;

		public Texture2DAtlas(Texture2D texture, int width, int height)
		{
			Width = width;
			Height = height;
			Texture = texture;
			// Integer division drops partial cells at the right and bottom edges. A 100x70 texture
			// with 32x32 cells gives 3 columns, 2 rows, 6 cells.
			_columns = texture.Width / width;
			_rows = texture.Height / height;
			_sourceRectsCache = new Microsoft.Xna.Framework.Rectangle[_rows * _columns];
			for (int i = 0; i < _sourceRectsCache.Length; i++)
			{
				// With 3 columns, index 4 is column 1, row 1, so its rectangle starts at (32,32).
				var x = i % _columns;
				var y = i / _columns;
				_sourceRectsCache[i] = new Microsoft.Xna.Framework.Rectangle(x * width, y * height, width, height);
			}
		}

		public Microsoft.Xna.Framework.Rectangle RectAt(int index)
		{
			return _sourceRectsCache[index];
		}

		public Microsoft.Xna.Framework.Rectangle RectAt(int column, int row)
		{
			// A column past _columns carries into the next row instead of failing.
			return _sourceRectsCache[column + row * _columns];
		}

		public Texture2DRef CreateRef(int index)
		{
			return new Texture2DRef(Texture, RectAt(index));
		}

		public Texture2DRef CreateRef(int column, int row)
		{
			return CreateRef(column + row * _columns);
		}
	}

	public struct Texture2DRef
	{
		public readonly Texture2D Texture;

		public readonly Microsoft.Xna.Framework.Rectangle SourceRect;

		public Texture2DRef(Texture2D texture, Microsoft.Xna.Framework.Rectangle sourceRect)
		{
			Texture = texture;
			SourceRect = sourceRect;
		}

		public Texture2DRef(Texture2D texture)
		{
			Texture = texture;
			// The whole texture is the source rectangle, and the implicit conversion below relies
			// on this so a Texture2D can stand in for a Texture2DRef.
			SourceRect = new Microsoft.Xna.Framework.Rectangle(0, 0, texture.Width, texture.Height);
		}

		public static implicit operator Texture2DRef(Texture2D texture)
		{
			return new Texture2DRef(texture);
		}
	}
}
