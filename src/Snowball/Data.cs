/*
 * Static game data: a background color, settings keys, the scene size, Int32 id slots for fonts,
 * images and audio grouped by screen, and enums for field type and level difficulty. The id slots
 * are mutable statics that start at zero and are not assigned anywhere in this class.
 */
using Microsoft.Xna.Framework;
using Raldavan.Game;
using System;

namespace Snowball
{
    public static class Data
    {
        public static class Common
        {
            public static class Colors
            {
                /// <summary>
                /// A static field that is not readonly, so it can be reassigned at run time.
                /// </summary>
                public static Color Background = new Color(180, 193, 205);
            }

            public static class Constants
            {
                /// <summary>
                /// One key per ELevelDifficulty value, matched by suffix.
                /// </summary>
                public const string Settings_NextLevel_Easy = "next_level_easy";
                public const string Settings_NextLevel_Serious = "next_level_serious";
                public const string Settings_NextLevel_NoMistake = "next_level_nomistake";

                /// <summary>
                /// A 576 by 1024 scene, a 9:16 ratio (576/1024 = 0.5625).
                /// </summary>
                public static readonly ScreenSize SceneSize = new ScreenSize(576, 1024);
            }

            public static class Fonts
            {
                /// <summary>
                /// Int32, the same type as the ids IResourcesProvider.AddResource returns and the
                /// providers' lookups take.
                /// </summary>
                public static Int32 Large;
                public static Int32 Normal;
                public static Int32 Small;
            }

            public static class Images
            {
                public static Int32 ButtonLarge_Normal;
                public static Int32 ButtonLarge_Selected;
            }


        }

        public static class Game
        {
            public static class Audio
            {
                public static Int32 Vapor;

                public static Int32 Vapor_Grass;

                public static Int32 Vapor_Snow;
            }

            public static class Images
            {
                /// <summary>
                /// Three entries each for the forward, right and left directions.
                /// </summary>
                public static Int32 Snowball_Forward_1;
                public static Int32 Snowball_Forward_2;
                public static Int32 Snowball_Forward_3;
                public static Int32 Snowball_Right_1;
                public static Int32 Snowball_Right_2;
                public static Int32 Snowball_Right_3;
                public static Int32 Snowball_Left_1;
                public static Int32 Snowball_Left_2;
                public static Int32 Snowball_Left_3;

                public static Int32 Tiles;
                public static Int32 Bar_Health;
                public static Int32 Crystal;
                
            }
        }

        public static class LevelSelect
        {
            public static class Images
            {
                public static Int32 LevelButton_Normal;
                public static Int32 LevelButton_Selected;
            }
        }

        public static class Main
        {
            public static class Images
            {
                public static Int32 Title;
                public static Int32 Background;
            }
        }
    }

    /// <summary>
    /// Invalid is a value of its own, separate from the default value Ice (0).
    /// </summary>
    public enum EFieldType
    {
        Ice,
        Magma,
        Grass,
        Invalid
    }

    /// <summary>
    /// Easy is 0 and therefore the default value.
    /// </summary>
    public enum ELevelDifficulty
    {
        Easy,
        Serious,
        NoMistake
    }
}
