/*
 * Checks the game's rules from the outside: LevelGenerator output for determinism, size, bottom
 * rows, an ice path and field codes, HealthComponent's healing and damage, and the difficulty
 * names in SettingsHelper. The level tests build a fresh generator for each level number, so any
 * state a generator keeps cannot carry over between cases. They read fields only through FieldAt
 * and Level.TypeForField. The path check reuses BFS and AnonymousGraph from the algorithm library
 * over the level's ice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Raldavan.Game.Algo;
using Xunit;

namespace Snowball.Tests
{
    /// <summary>The game's own rules: levels, health and the difficulty names.</summary>
    public class RulesTests
    {
        [Fact]
        public void OneLevelNumberAlwaysGivesOneLevelAndOthersDiffer()
        {
            // Fresh generators on both sides mean that equal fields can come only from the level
            // number; level 2 is expected to differ.
            var first = new LevelGenerator().Generate(7);
            Assert.Equal(first.Fields, new LevelGenerator().Generate(7).Fields);
            Assert.NotEqual(first.Fields, new LevelGenerator().Generate(2).Fields);
        }

        /// <summary>
        /// Each case gives a level number with its expected width and height, and the field array
        /// must hold exactly width × height entries; for example, level 12 at 3 by 102 gives 306
        /// fields.
        /// </summary>
        [Theory]
        [InlineData(5, 3, 101)]
        [InlineData(8, 4, 101)]
        [InlineData(10, 6, 100)]
        [InlineData(12, 3, 102)]
        public void WidthCyclesFromLevelEightAndOnlyNarrowLevelsGrowTaller(int id, int width, int height)
        {
            var level = new LevelGenerator().Generate(id);
            Assert.Equal(width, level.Width);
            Assert.Equal(height, level.Height);
            Assert.Equal(width * height, level.Fields.Length);
        }

        [Fact]
        public void TheBottomTenRowsAreIceAndAnIcePathLeadsFromThemToTheTop()
        {
            // Every level from 1 to 20 must pass both checks below.
            for (int id = 1; id <= 20; id++)
            {
                var level = new LevelGenerator().Generate(id);
                // The rows run from Height − 10 up to Height − 1, so with 101 rows that is rows 91
                // through 100 across the full width.
                for (int y = level.Height - 10; y < level.Height; y++)
                    for (int x = 0; x < level.Width; x++)
                        Assert.Equal(EFieldType.Ice, Level.TypeForField(level.FieldAt(x, y)));

                // Neighbours are the four axis steps, kept only when they are ice. A step off the
                // level reads as Invalid, as the next test asserts, so the search stays inside the
                // bounds.
                var ice = new AnonymousGraph<Point>(p => new[] { new Point(-1, 0), new Point(1, 0), new Point(0, -1), new Point(0, 1) }
                    .Select(d => p + d)
                    .Where(n => Level.TypeForField(level.FieldAt(n.X, n.Y)) == EFieldType.Ice).ToList());
                var reached = new List<Point>();
                // The search starts at the bottom-left corner, which the loop above proved is ice,
                // and records every ice point it reaches; the test passes only if one of them lies
                // in row 0.
                new BFS<Point>().Traverse(new Point(0, level.Height - 1), ice, (p, step) => reached.Add(p));
                Assert.Contains(reached, p => p.Y == 0);
            }
        }

        [Fact]
        public void EachIceAndMagmaFieldCarriesTheMaskOfItsSameTypeNeighbours()
        {
            var level = new LevelGenerator().Generate(9);
            for (int y = 0; y < level.Height; y++)
            {
                for (int x = 0; x < level.Width; x++)
                {
                    var type = Level.TypeForField(level.FieldAt(x, y));
                    // Gives the bit's value when the neighbour at (dx, dy) has this field's type,
                    // and 0 otherwise; a neighbour off the level counts 0 because its type is
                    // Invalid.
                    Func<int, int, int, int> bit = (dx, dy, value) => Level.TypeForField(level.FieldAt(x + dx, y + dy)) == type ? value : 0;
                    int field = level.FieldAt(x, y);
                    switch (type)
                    {
                        case EFieldType.Grass:
                            // Grass carries no neighbour mask: every grass field holds the plain
                            // grass code.
                            Assert.Equal(Level.GRASS_FIELD_TYPE, field);
                            break;
                        default:
                            int baseCode = type == EFieldType.Ice ? Level.ICE_FIELD_TYPE : Level.MAGMA_FIELD_TYPE;
                            // Left adds 1, up 2, right 4 and down 8. An ice field with ice to its
                            // left and below must equal ICE_FIELD_TYPE + 1 + 8 = ICE_FIELD_TYPE +
                            // 9, and one with ice on all four sides adds 15.
                            Assert.Equal(baseCode + bit(-1, 0, 1) + bit(0, -1, 2) + bit(1, 0, 4) + bit(0, 1, 8), field);
                            break;
                    }
                }
            }
            Assert.Equal(EFieldType.Invalid, Level.TypeForField(level.FieldAt(-1, 0)));
            Assert.Equal(EFieldType.Invalid, Level.TypeForField(level.FieldAt(0, level.Height)));
        }

        [Fact]
        public void HealIsCappedAtMaxHealthAndHurtHasNoFloor()
        {
            var health = new HealthComponent();
            // Trace: with a maximum of 40, healing 50 stops at 40. Hurting 10 leaves 30, a ratio
            // of 30/40 = 0.75. Hurting 45 then goes to −15, and the component is no longer alive.
            health.SetMaxHealth(40);
            health.Heal(50);
            Assert.Equal(40, health.Health);
            health.Hurt(10);
            Assert.Equal(0.75f, health.HealthRatio);
            Assert.True(health.IsAlive());
            health.Hurt(45);
            Assert.Equal(-15, health.Health);
            Assert.False(health.IsAlive());
        }

        [Fact]
        public void EachDifficultyHasItsStorageKeyAndNameAndNoOtherValueHasEither()
        {
            Assert.Equal(new[] { "next_level_easy", "next_level_serious", "next_level_nomistake" },
                new[] { ELevelDifficulty.Easy, ELevelDifficulty.Serious, ELevelDifficulty.NoMistake }.Select(SettingsHelper.GetSettingsNameForDifficulty));
            Assert.Equal(new[] { "EASY", "I AM SERIOUS", "NO MISTAKES!" },
                new[] { ELevelDifficulty.Easy, ELevelDifficulty.Serious, ELevelDifficulty.NoMistake }.Select(SettingsHelper.GetNameForDifficulty));
            // Casting 3 gives a value that matches none of the three named cases, and both lookups
            // are expected to throw rather than return a default.
            Assert.Throws<NotImplementedException>(() => SettingsHelper.GetSettingsNameForDifficulty((ELevelDifficulty)3));
            Assert.Throws<NotImplementedException>(() => SettingsHelper.GetNameForDifficulty((ELevelDifficulty)3));
        }
    }
}
