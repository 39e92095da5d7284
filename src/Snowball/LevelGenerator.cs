/*
 * Builds a grid level that is the same for each level id, bottom row first. Level stores field
 * codes row by row, and LevelGenerator.Generate fills it. The bottom ten rows are ice. Every row
 * above is a random mix of grass and magma, crossed by an ice path that shifts at most one column
 * per row. A final pass adds neighbour bits to each non-grass field, so a stored code is its base
 * (0 or 16) plus a 0–15 connection mask, which TypeForField maps back through _typeMap.
 */
using Microsoft.Xna.Framework;
using Raldavan.Game.Utils;

namespace Snowball
{
	public class Level
	{
		public int[] Fields;
		public int Width;
		public int Height;

        
		/// <summary>
		/// Indexed by a full field code: 0–15 are ice with any mask, 16–31 are magma with any mask,
		/// and 32 is grass, which never gets mask bits.
		/// </summary>
		private static EFieldType[] _typeMap = new EFieldType[] {
			EFieldType.Ice,EFieldType.Ice,EFieldType.Ice,EFieldType.Ice
			,EFieldType.Ice,EFieldType.Ice,EFieldType.Ice,EFieldType.Ice
			,EFieldType.Ice,EFieldType.Ice,EFieldType.Ice,EFieldType.Ice
			,EFieldType.Ice,EFieldType.Ice,EFieldType.Ice,EFieldType.Ice

			,EFieldType.Magma,EFieldType.Magma,EFieldType.Magma,EFieldType.Magma
			,EFieldType.Magma,EFieldType.Magma,EFieldType.Magma,EFieldType.Magma
			,EFieldType.Magma,EFieldType.Magma,EFieldType.Magma,EFieldType.Magma
			,EFieldType.Magma,EFieldType.Magma,EFieldType.Magma,EFieldType.Magma

			,EFieldType.Grass
			};

		public const int ICE_FIELD_TYPE = 0;
		public const int MAGMA_FIELD_TYPE = 16;
		public const int GRASS_FIELD_TYPE = 32;
		public const int INVALID_FIELD = -1;

        public int FieldAt(int x, int y)
        {
            if (x<0 || x >= Width || y < 0 || y >= Height)
            {
                // Outside the grid the value is INVALID_FIELD, which TypeForField maps to Invalid,
                // so an edge never counts as a matching neighbour.
                return INVALID_FIELD;
            }

            // Row-major: with Width 3, (2, 1) is index 2 + 1 * 3 = 5.
            return Fields[x + y * Width];
        }

        /// <summary>
        /// Unlike FieldAt, this does no bounds check, so callers must pass coordinates inside the
        /// grid.
        /// </summary>
        public void SetFieldAt(int x, int y, int value)
        {
            Fields[x + y * Width] = value;
        }

        public static EFieldType TypeForField(int field)
        {
            if (field == INVALID_FIELD)
            {
                return EFieldType.Invalid;
            }
            return _typeMap[field];
        }
    }

	public class LevelGenerator
	{
		/// <summary>
		/// Bits of the connection mask; together they cover 0–15, which fits inside each 16-wide
		/// block of type codes.
		/// </summary>
		private const int LEFT = 1;
		private const int UP = 2;
		private const int RIGHT = 4;
		private const int DOWN = 8;


		public Level Generate( int levelId )
		{
			IRandomNumberGenerator rand = new XorShiftPlusRandomNumberGenerator();

            // Seeding with levelId gives each level id its own fixed sequence of draws.
            rand.SetRandseed(levelId);

            int[] randomFields = new int[]{ Level.GRASS_FIELD_TYPE, Level.MAGMA_FIELD_TYPE };
			Level level = new Level();

			level.Width = 3;
			// Levels 1–7 are 3 wide; from level 8 the width cycles 4, 5, 6, 7, 3: level 8 gives 3
			// + 1 % 5 = 4, and level 12 gives 3 + 5 % 5 = 3.
			if (levelId > 7) level.Width += (levelId-7) % 5;

			level.Height = 100;
			// Only levels up to 5 wide grow taller, by one row per five level ids: level 9 (width
			// 5) is 100 + 9 / 5 = 101 high, while level 10 (width 6) stays 100 high.
			if ( level.Width <= 5)
			{
                level.Height += levelId / 5;
            }
			level.Fields = new int[level.Width * level.Height];

			//Generate the ice start
			int curRow = level.Height - 1;
			for ( int i = 0 ; i < 10 ; ++i )
			{
				FillRow( curRow, Level.ICE_FIELD_TYPE, level );
				curRow--;
			}

			int cur = rand.Generate(0, level.Width-1);
			int dx = 0;
			while (curRow >= 0)
			{
				// The offsets keep the path on the grid: at column 0 it can only stay or go right,
				// and at the last column it can only stay or go left.
				if ( cur == 0 )
				{
					dx = rand.Generate(0, 1);
				}
				else if ( cur == level.Width - 1)
				{
					dx = rand.Generate(0, 1) - 1;
				}
				else
				{
					dx = rand.Generate(0,2) - 1;
				}
				//Update
				FillRowWithRandom( curRow, randomFields, level, rand );
				// Both the old and the new column become ice, so a sideways step leaves two ice
				// cells in the row and the path stays joined to the next row, which starts from
				// the new column.
				level.Fields[cur + curRow * level.Width ] = Level.ICE_FIELD_TYPE;
				cur += dx;
				level.Fields[cur + curRow * level.Width ] = Level.ICE_FIELD_TYPE;

				//Next row
				curRow--;
			}

			// This runs after every row is set. Each same-type neighbour adds its bit: for example,
			// ice with ice above and below gets 0 + 2 + 8 = 10. Masked neighbours still map to the
			// same type, so the order of the pass does not matter.
			for ( int x = 0 ; x < level.Width ; ++x )
			{
				for (int y = 0 ; y < level.Height ; ++y )
				{
					int cField = level.FieldAt(x,y);

					EFieldType type = Level.TypeForField(cField);

					// Grass keeps its plain code 32, because any added bits would index past the
					// end of _typeMap.
					if ( type ==  EFieldType.Grass )
					{
						continue;
					}

					int val = 0;

					val |= ((Level.TypeForField(level.FieldAt(x-1,y)) == type) ? LEFT : 0);
					val |= ((Level.TypeForField(level.FieldAt(x+1,y)) == type) ? RIGHT : 0);
					val |= ((Level.TypeForField(level.FieldAt(x,y-1)) == type) ? UP : 0);
					val |= ((Level.TypeForField(level.FieldAt(x,y+1)) == type) ? DOWN : 0);

                    level.SetFieldAt(x, y, cField + val);
				}
			}

			return level;
		}


		private void FillRow( int row, int value, Level level)
		{
			for ( int i = 0 ; i < level.Width ; ++i )
			{
				level.Fields[row * level.Width + i] = value;
			}
		}

		private void FillRowWithRandom( int row, int[] values, Level level, IRandomNumberGenerator random)
		{
			for ( int i = 0 ; i < level.Width ; ++i)
			{
				// Each cell picks grass or magma on its own draw.
				level.Fields[row * level.Width + i] = values[random.Generate(0,values.Length-1)];
			}
		}
	}
}
