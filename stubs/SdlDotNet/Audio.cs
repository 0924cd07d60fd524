// Stand-in for SdlDotNet's Sound (SdlDotNet.Audio): WAV effects played through SDL_mixer by Tao.Sdl.
using System;
using Tao.Sdl;

namespace SdlDotNet.Audio
{
    public class Sound
    {
        static bool opened;
        readonly IntPtr chunk;

        public Sound(string fileName)
        {
            if (!opened)
            {
                if (Sdl.SDL_Init(Sdl.SDL_INIT_AUDIO) < 0 || SdlMixer.Mix_OpenAudio(22050, Sdl.AUDIO_S16, 2, 1024) < 0)
                    throw new InvalidOperationException(SdlMixer.Mix_GetError());
                opened = true;
            }
            chunk = SdlMixer.Mix_LoadWAV(fileName);
            if (chunk == IntPtr.Zero)
                throw new InvalidOperationException(SdlMixer.Mix_GetError());
        }

        /// <summary>
        /// Returns nothing here; SdlDotNet's Sound.Play returns the Channel it plays on.
        /// </summary>
        public void Play()
        {
            SdlMixer.Mix_PlayChannel(-1, chunk, 0);
        }
    }
}
