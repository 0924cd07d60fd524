/*
 * Moves a coloured particle in a straight line at constant speed, flagging it for deletion once it
 * leaves a margin around the screen area.
 */
using System;
using System.Drawing;

namespace Shmup
{
    class Particle
    {
        double x = 0, y = 0;
        double xs = 0, ys = 0;
        public int X = 0, Y = 0;
        public int size = 2;

        public Color color;

        public bool delete = false;

        public Particle(int startX, int startY, double angle, double speed, double startJump, Color setColor)
        {
            x = startX;
            y = startY;
            color = setColor;

            
            // Angle is in degrees, counterclockwise with screen y pointing down, hence the negated
            // sine; startJump shifts the start point along the same direction.
            xs = Math.Cos(angle / 180d * Math.PI) * speed;
            ys = -Math.Sin(angle / 180d * Math.PI) * speed;

            x = x + Math.Cos(angle / 180d * Math.PI) * startJump;
            y = y - Math.Sin(angle / 180d * Math.PI) * startJump;

            X = (int)x;
            Y = (int)y;
        }

        public void Update()
        {
            x += xs;
            y += ys;

            X = (int)x;
            Y = (int)y;

            if (y + 2 < -80 || y > 320 || x + 2 < -40 || x > 280)
                delete = true;
        }
        
    }
}
