/*
 * Maps each difficulty to the storage key that holds its next unlocked level and to its display
 * name; any value other than the three handled ones throws NotImplementedException.
 */
using System;

namespace Snowball
{
    public static class SettingsHelper
    {
        /// <summary>
        /// LevelSelectScene reads and stores progress under this key, so each difficulty keeps its
        /// own next level.
        /// </summary>
        public static string GetSettingsNameForDifficulty(ELevelDifficulty difficulty)
        {
            switch ( difficulty )
            {
                case ELevelDifficulty.Easy:
                    return Data.Common.Constants.Settings_NextLevel_Easy;

                case ELevelDifficulty.Serious:
                    return Data.Common.Constants.Settings_NextLevel_Serious;

                case ELevelDifficulty.NoMistake:
                    return Data.Common.Constants.Settings_NextLevel_NoMistake;

                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Gives the uppercase menu label for a difficulty.
        /// </summary>
        public static string GetNameForDifficulty(ELevelDifficulty difficulty)
        {
            switch (difficulty)
            {
                case ELevelDifficulty.Easy:
                    return "EASY";

                case ELevelDifficulty.Serious:
                    return "I AM SERIOUS";

                case ELevelDifficulty.NoMistake:
                    return "NO MISTAKES!";

                default:
                    throw new NotImplementedException();
            }
        }
    }
}
