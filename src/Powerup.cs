/*
 * A pickup that starts at a random diagonal heading and bounces inside a 240 by 300 area, then
 * blinks and flags itself for deletion after 480 updates; the constructor sets heading and start
 * position, and each Update call refreshes X, Y, frame, visible and delete for the caller.
 */
using System;

namespace Shmup
{
    class Powerup
    {
        Random rand;

        public int type = 0;
        double x = 0;
        double y = 0;
        public int X = 0;
        public int Y = 0;
        double xs = 0;
        double ys = 0;

        public bool delete = false;

        //Remove the powerup if this time is ended
        int time = 60 * 8;

        public int frame = 0;
        public bool visible = true;

        public Powerup(int Type, int Xpos, int Ypos)
        {
            rand = new Random(Shmup.getNewRandomSeed());

            x = Xpos;
            y = Ypos;
            X = (int)x;
            Y = (int)y;
            type = Type;

            // An angle of 20 to 70 degrees plus a quadrant keeps motion diagonal; for example, 45
            // + 90 = 135 gives xs and ys of about -1.77.
            int dir = rand.Next(20, 70 + 1) + rand.Next(0, 3 + 1) * 90;
            xs = Math.Cos(-dir / 180f * Math.PI) * 2.5;
            ys = Math.Sin(-dir / 180f * Math.PI) * 2.5;

            if (x + 12 > 240)
                x = 240 - 12;

            if (y + 12 > 320 - 20)
                y = 320 - 20 - 12;

            if (x < 0)
                x = 0;

            if (y < 0)
                y = 0;
        }

        public void Update()
        {
            x += xs;
            y += ys;

            if (x + 12 > 240 || x < 0)
                xs = -xs;

            if (y + 12 > 320 - 20 || y < 0)
                ys = -ys;

            time--;

            if (time < 1)
                delete = true;

            // During the last 120 updates, visibility flips about every 2.5 updates.
            if (time < 120)
                visible = Convert.ToBoolean(((int)(time * 0.4) % 2));

            // The frame alternates between 0 and 1 every 5 updates.
            frame = (int)(time * 0.2 % 2);

            X = (int)x;
            Y = (int)y;
        }
    }
}
