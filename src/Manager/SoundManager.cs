/*
 * Plays short WAV effects from the app package's Sounds folder through XNA audio, reading the file
 * anew on every call.
 */
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace MultiplicationTables.Manager
{
    public class SoundManager
    {
        private static void PlaySound(string soundUrl)
        {
            SoundEffect effect;
            using (Stream stream = TitleContainer.OpenStream("Sounds/" + soundUrl + ".wav"))
            {
                effect = SoundEffect.FromStream(stream);
            }
            // XNA audio used outside an XNA game needs the framework dispatcher updated before a
            // sound plays.
            FrameworkDispatcher.Update();
            effect.Play();
        }

        public static void PlayCorrect()
        {
            PlaySound("correct");
        }

        public static void PlayWrong()
        {
            PlaySound("wrong");
        }

        public static void PlayShow()
        {
            PlaySound("show");
        }
    }
}
