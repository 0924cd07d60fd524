/*
 * Represents a wall tile placed on a 32-pixel column grid, with odd columns raised by 16. It tests
 * boxes against an outline whose outer 8-pixel bands slope inward toward the mid-height line at y
 * + 15.
 */
using System;
using SdlDotNet;

namespace Shmup
{
    class Wall : Drawable
    {
        public int X;
        public double y;
        public const int width = 40;
        public const int height = 28;
        public override int drawDepth
        {
            // Depth follows the tile's y plus Shmup.BGY.
            get { return (int)(300 - (y + Shmup.BGY) - 88) + 135; }
            set { base.drawDepth = value; }
        }
        public bool delete = false;

        public Wall(int x, double Y)
        {
            // Column 3 at Y 50 gives X 100 and y 34.
            X = x * 32 + 4;
            y = Y - (x % 2 * 16);
        }
        public bool CheckCollision(int checkX, int checkY, int checkWidth, int checkHeight)
        {
            if (checkX + checkWidth > X && checkX < X + width && checkY + checkHeight > y && checkY < y + height)
            {
                int x = 0;
                int y2 = 0;
                // Picks the box edges nearest the tile's centre, so the test uses the box corner
                // that points into the tile.
                if (checkX + checkWidth / 2 < X + width / 2)
                    x = checkX + checkWidth;
                else x = checkX;
                if (checkY + checkHeight / 2 < y + height / 2)
                    y2 = checkY + checkHeight;
                else y2 = checkY;
                // In the outer bands the edge slants: with X 100 and y 0, a point at x 104 hits
                // only when |y2 - 15| / 2 is under 4, that is, when y2 lies strictly between 7 and
                // 23.
                if (x <= X + 8)
                {
                    if (x > X + Math.Abs(y2 - (y + 15)) / 2)
                        return true;
                }
                else if (x >= X + 31)
                {
                    if (x < X + width - Math.Abs(y2 - (y + 15)) / 2)
                        return true;
                }
                else
                {
                    return true;
                }
            }
            return false;
        }
    }
}
