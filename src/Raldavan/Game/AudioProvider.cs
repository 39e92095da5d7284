using System;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace Raldavan.Game
{
    /// <summary>
    /// Default implementation of IAudioProvider.
    /// </summary>
    public class AudioProvider : IAudioProvider
    {
        /// <summary>
        /// Songs and sound effects share this resource store, so their ids come from it rather than
        /// from this class.
        /// </summary>
        private IResourcesProvider _resourcesProvider;

        /// <summary>
        /// Initializes a new instance of the AudioProvider class. 
        /// </summary>
        public AudioProvider(IResourcesProvider resourcesProvider)
        {
            // Checked once here so the methods below can use the field without their own null
            // checks.
            if (resourcesProvider == null)
            {
                throw new ArgumentNullException("resourcesProvider");
            }

            _resourcesProvider = resourcesProvider;
        }

        /// <summary>
        /// Finds a song by id.
        /// </summary>
        /// <param name="songId">the song id.</param>
        /// <returns>the found song.</returns>
        public Song FindSong(int songId)
        {
            // No fallback value is passed, so a missing id is handled by the store's own overload.
            return _resourcesProvider.FindResource<Song>(songId);
        }

        /// <summary>
        /// Adds a song.
        /// </summary>
        /// <param name="song">the song.</param>
        /// <returns>the new song id.</returns>
        public int AddSong(Song song)
        {
            return _resourcesProvider.AddResource<Song>(song);
        }

        /// <summary>
        /// Finds a sound effect by id.
        /// </summary>
        /// <param name="soundEffectId">the sound effect id.</param>
        /// <returns>the found sound.</returns>
        public SoundEffect FindSoundEffect(int soundEffectId)
        {
            return _resourcesProvider.FindResource<SoundEffect>(soundEffectId);
        }

        /// <summary>
        /// Adds a sound effect.
        /// </summary>
        /// <param name="soundEffect">the sound effect.</param>
        /// <returns>the new sound effect id.</returns>
        public int AddSoundEffect(SoundEffect soundEffect)
        {
            return _resourcesProvider.AddResource<SoundEffect>(soundEffect);
        }
    }
}
