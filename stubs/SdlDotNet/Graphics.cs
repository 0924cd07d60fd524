// Stand-in for SdlDotNet's Video and Surface (SdlDotNet.Graphics): a real SDL 1.2 window through Tao.Sdl.
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using SdlDotNet.Graphics.Primitives;
using Tao.Sdl;

namespace SdlDotNet.Graphics
{
    public static class Video
    {
        public static Surface SetVideoMode(int width, int height)
        {
            if (Sdl.SDL_Init(Sdl.SDL_INIT_VIDEO) < 0)
                throw new InvalidOperationException(Sdl.SDL_GetError());
            IntPtr handle = Sdl.SDL_SetVideoMode(width, height, 32, Sdl.SDL_SWSURFACE);
            if (handle == IntPtr.Zero)
                throw new InvalidOperationException(Sdl.SDL_GetError());
            return new Surface(handle, width, height);
        }

        /// <summary>
        /// Set-only here; SdlDotNet's WindowCaption can also be read.
        /// </summary>
        public static string WindowCaption
        {
            set { Sdl.SDL_WM_SetCaption(value, null); }
        }
    }

    public class Surface
    {
        readonly IntPtr handle;
        readonly IntPtr format;
        readonly int width, height;

        internal Surface(IntPtr handle, int width, int height)
        {
            this.handle = handle;
            this.width = width;
            this.height = height;
            // SDL_Surface starts with a 32-bit flags field, padded to pointer size, then its format.
            format = Marshal.ReadIntPtr(handle, IntPtr.Size);
        }

        public void Fill(Color color)
        {
            FillRect(0, 0, width, height, color);
        }

        /// <summary>
        /// antiAlias and fill are ignored and boxes are always filled; SdlDotNet draws only the
        /// outline when fill is false.
        /// </summary>
        public void Draw(Box box, Color color, bool antiAlias, bool fill)
        {
            FillRect(box.Location.X, box.Location.Y, box.Size.Width, box.Size.Height, color);
        }

        void FillRect(int x, int y, int width, int height, Color color)
        {
            Sdl.SDL_Rect rect = new Sdl.SDL_Rect((short)x, (short)y, (short)width, (short)height);
            Sdl.SDL_FillRect(handle, ref rect, Sdl.SDL_MapRGB(format, color.R, color.G, color.B));
        }

        public void Update()
        {
            Sdl.SDL_Flip(handle);
        }
    }
}

namespace SdlDotNet.Graphics.Primitives
{
    public struct Box
    {
        internal Point Location;
        internal Size Size;

        public Box(Point location, Size size)
        {
            Location = location;
            Size = size;
        }
    }
}
