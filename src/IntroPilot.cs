/*
 * Animates an intro character that idles, hops, walks in place or walks straight to a target.
 * SetMode picks the behaviour and resets the animation position, and SetDestination switches to
 * walking with a precomputed velocity and step count. Update, called once per tick, moves the
 * character, rounds its position into X and Y and advances the frame within the current mode's
 * range.
 */
using System;

namespace Shmup
{
    class IntroPilot
    {
        public int type = 0;
        public int X = 0, Y = 0;
        double x = 0, y = 0;
        double xs = 0, ys = 0;
        int destX = 0, destY = 0;
        int destCounter = 0;
        public int frame = 0;
        double realframe = 0;
        double animspeed = 0;
        int startFrame = 0, endFrame = 4;

        byte mode = 0; //0 = idle, 1 = jumping, 2 = walking at spot, 3 = walking to dest
        byte jumpframe = 0;
        public bool faceRight = true;

        public IntroPilot(int StartX, int StartY, byte Type)
        {
            type = Type;
            x = StartX;
            y = StartY;
        }

        public void SetMode(byte Mode)
        {
            mode = Mode;
            switch (mode)
            {
                case 0:
                    realframe = 0;
                    break;
                case 1:
                    realframe = 0;
                    // Update lifts Y by one pixel while jumpframe is above zero, so the hop lasts
                    // six updates.
                    jumpframe = 6;
                    break;
                case 2:
                    realframe = 2;
                    break;
                case 3:
                    // Keeps a walk cycle already within frames 4 to 7 running instead of
                    // restarting it when a new destination is set.
                    if (realframe < 4 || realframe > 7)
                        realframe = 4;
                    break;
            }
        }
        public void SetDestination(int DestX, int DestY, float Speed)
        {
            SetMode(3);
            destX = DestX;
            destY = DestY;
            double dist = Math.Sqrt(Math.Pow(Math.Abs(x - destX), 2) + Math.Pow(Math.Abs(y - destY), 2));

            if (dist != 0)
            {
                xs = (destX - x) / dist * Speed;
                ys = (destY - y) / dist * Speed;
                // Example: from (0,0) to (30,40) at speed 2, dist is 50, xs 1.2, ys 1.6 and
                // destCounter 25; vertical speed weighs 1.85 times, giving animspeed 0.624.
                destCounter = (int)(dist / Speed);
                animspeed = (Math.Abs(xs) + Math.Abs(ys) * 1.85) * 0.15;
            }
            else
                destCounter = 0;
        }

        public void Update()
        {
            switch (mode)
            {
                case 0:
                    realframe = 0;
                    startFrame = 0;
                    endFrame = 0;
                    animspeed = 0;
                    xs = 0;
                    ys = 0;
                    break;
                case 1:
                    startFrame = 0;
                    endFrame = 1;
                    animspeed = 0.08;
                    xs = 0;
                    ys = 0;
                    break;
                case 2:
                    startFrame = 2;
                    endFrame = 3;
                    animspeed = 0.08;
                    xs = 0;
                    ys = 0;
                    break;
                case 3:
                    startFrame = 4;
                    endFrame = 6;
                    // Setting the position exactly to the target removes rounding error left by
                    // the summed steps.
                    if (destCounter == 0)
                    {
                        x = destX;
                        y = destY;
                        xs = 0;
                        ys = 0;
                        SetMode(0);
                    }
                    else
                        destCounter--;
                    break;
            }
            x += xs;
            y += ys;
            // Adding 0.5 before the cast rounds non-negative positions to the nearest pixel.
            X = (int)(x + 0.5);
            Y = (int)(y + 0.5) - (jumpframe > 0 ? 1 : 0);

            if (jumpframe > 0)
                jumpframe--;

            realframe += animspeed;
            // Walking ping-pongs: passing the end reverses animspeed and steps back one frame, so
            // 7.2 becomes 6.2; other modes wrap by the range length, so in mode 2, 4.05 becomes
            // 2.05.
            while (realframe >= endFrame + 1)
            {
                if (mode == 3)
                {
                    animspeed = -animspeed;
                    realframe--;
                }
                else
                    realframe -= endFrame + 1 - startFrame;
            }
            while (realframe < startFrame)
            {
                if (mode == 3)
                {
                    animspeed = -animspeed;
                    realframe++;
                }
                else
                    realframe += endFrame + 1 - startFrame;
            }
            frame = (int)realframe;
        }


    }
}
