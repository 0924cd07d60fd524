// Stand-in for SdlDotNet's keyboard types (SdlDotNet.Input): SDL 1.2 key codes as Tao.Sdl gives them.
using System;

namespace SdlDotNet.Input
{
    public enum Key
    {
        Return = 13,
        Space = 32,
        A = 97,
        D = 100,
        S = 115,
        W = 119,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
    }

    public class KeyboardEventArgs : EventArgs
    {
        public KeyboardEventArgs(Key key)
        {
            Key = key;
        }

        public Key Key { get; private set; }
    }
}
