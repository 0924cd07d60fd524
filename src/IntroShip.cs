/*
 * Moves an intro ship out from near (120,122) in one of six directions chosen by side, with a
 * downward bias and slight gravity, flagging it for deletion past y 208, or y 147 for side 1.
 */
using System;

namespace Shmup
{
    class IntroShip
    {
        double x = 0, y = 0;
        double xs = 0, ys = 0;

        public int X { get { return (int)(x + 0.5); } }
        public int Y { get { return (int)(y + 0.5); } }

        public int side = 0;

        public bool delete = false;

        public static Random rand = new Random(1024);
        public IntroShip(int side)
        {
            this.side = side;

            // Side 0 points at -30 degrees: xs is about 0.52 and ys is -0.15 + 0.3 = 0.15.
            xs = Math.Cos(-((side + 0.5) / 6d) * Math.PI * 2) * 0.6;
            ys = Math.Sin(-((side + 0.5) / 6d) * Math.PI * 2) * 0.6 * 0.5 + 0.3;

            x = 120 + xs * 12;
            y = 122 + ys * 12;
        }
        public void Update()
        {
            ys += 0.00015;

            x += xs;
            y += ys;

            if (y >= 208)
                delete = true;

            if (side == 1 && y >= 147)
                delete = true;
        }

        public static void Initialize()
        {
            rand = new Random(1024);
        }
    }
}
