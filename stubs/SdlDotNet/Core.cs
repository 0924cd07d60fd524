// Stand-in for SdlDotNet's Events (SdlDotNet.Core): SDL 1.2 event polling and a fixed-rate tick through Tao.Sdl.
using System;
using SdlDotNet.Input;
using Tao.Sdl;

namespace SdlDotNet.Core
{
    /// <summary>
    /// Empty here; SdlDotNet's TickEventArgs carries timing such as elapsed ticks and frame rate.
    /// </summary>
    public class TickEventArgs : EventArgs { }

    public class QuitEventArgs : EventArgs { }

    public static class Events
    {
        static bool running;

        public static event EventHandler<TickEventArgs> Tick;
        public static event EventHandler<QuitEventArgs> Quit;
        public static event EventHandler<KeyboardEventArgs> KeyboardDown;
        public static event EventHandler<KeyboardEventArgs> KeyboardUp;

        public static int TargetFps = 60;

        /// <summary>
        /// Dispatches window events and raises Tick TargetFps times a second until QuitApplication.
        /// </summary>
        public static void Run()
        {
            running = true;
            int start = Sdl.SDL_GetTicks();
            int ticks = 0;
            while (running)
            {
                Sdl.SDL_Event e;
                // Only quit and key events are raised; others, such as mouse events, are dropped.
                while (running && Sdl.SDL_PollEvent(out e) != 0)
                {
                    if (e.type == Sdl.SDL_QUIT && Quit != null)
                        Quit(null, new QuitEventArgs());
                    else if (e.type == Sdl.SDL_KEYDOWN && KeyboardDown != null)
                        KeyboardDown(null, new KeyboardEventArgs((Key)e.key.keysym.sym));
                    else if (e.type == Sdl.SDL_KEYUP && KeyboardUp != null)
                        KeyboardUp(null, new KeyboardEventArgs((Key)e.key.keysym.sym));
                }
                if (!running)
                    break;
                if (Tick != null)
                    Tick(null, new TickEventArgs());
                int wait = start + ++ticks * 1000 / TargetFps - Sdl.SDL_GetTicks();
                if (wait > 0)
                    Sdl.SDL_Delay(wait);
                else
                {
                    start = Sdl.SDL_GetTicks();
                    ticks = 0;
                }
            }
            Sdl.SDL_Quit();
        }

        public static void QuitApplication()
        {
            running = false;
        }
    }
}
