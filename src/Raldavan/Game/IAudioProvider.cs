/*
 * Looks up songs and sound effects by integer id.
 */
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace Raldavan.Game
{
    public interface IAudioProvider
    {
        Song FindSong(int songId);

        SoundEffect FindSoundEffect(int soundEffectId);
    }
}
