/*
 * Places an option orbiting its owner's player, deciding each update whether it fires and which of
 * four rotation frames to show; DeathUpdate replaces Update once the option is lost, spinning it
 * outward from where it was.
 */
using System;

namespace Shmup
{
    class Option
    {
        double x = 0, y = 0;

        public int t = 0;

        public int X = 0, Y = 0;

        double realframe = 0;
        public int frame = 0;

        int deathX = 0;
        int deathY = 0;

        public int owner = 0;
        public int weapon = 0;

        public int death = 240;
        public bool shoot = false;

        public Option(int Owner, int Weapon)
        {
            owner = Owner;
            weapon = Weapon;
        }
        public void Update(int playerX, int playerY, int options, int number, bool levelclear, bool shooting)
        {
            // Orbit step is 11 - options degrees; options must be non-zero, and 360 / options
            // (integer division) spaces options evenly, so 3 options get phases 0, 120 and 240.
            t = (t + (11 - options)) % 360;
            // Fires only when the angle falls within one step of the start of a half-turn.
            if ((Math.Abs(t) + 360/options * number) % 180 < 11 - options && shooting)
            {
                if (!levelclear)
                    shoot = true;
            }
            else
                shoot = false;

            int offset = 0;
            // Orbit radius is 18, 14 for weapon 1 and 21 for weapon 2.
            if (weapon == 1)
                offset = -4;
            if (weapon == 2)
                offset = 3;

            // Owner 1 mirrors the orbit horizontally; the constants add 6 in x and 5 in y.
            if (owner == 0)
                x = playerX + Math.Cos(-(t + 360 / options * number) / 180f * Math.PI) * (18+offset) + ((18d) / 2) - ((6d) / 2);
            else
                x = playerX - Math.Cos(-(t + 360 / options * number) / 180f * Math.PI) * (18 + offset) + ((18d) / 2) - ((6d) / 2);
            y = playerY + Math.Sin(-(t + 360 / options * number) / 180f * Math.PI) * (18 + offset) + ((18d) / 2) - ((8d) / 2);

            Y = (int)y;
            X = (int)x;

            realframe = (231 + (t + 360/options * number)*2) % 360 / 90f;
            if (owner == 1)
            {
                // 497 plus twice the angle is odd, so the remainder is never 0 and 4 - realframe
                // stays below 4, keeping frame within 0 to 3.
                realframe = (497 + (t + 360/options*number)*2) % 360 / 90f;
                realframe = 4 - realframe;
            }
            frame = (int)realframe;
        }
        public void DeathUpdate(int options, int number)
        {
            shoot = false;
            t = (t + 2) % 360;
            death--;
            // The position is captured on the first call, when death drops to 239; the radius then
            // starts at 10 and grows 5 pixels per update.
            if (death == 239)
            {
                deathX = X;
                deathY = Y;
            }
            if (owner == 0)
                x = deathX + Math.Cos(-(t + 360/options*number) / 180f * Math.PI) * (241 - death) * 5 + 2 - 4;
            else
                x = deathX - Math.Cos(-(t + 360/options*number) / 180f * Math.PI) * (241 - death) * 5 + 2 - 4;
            y = deathY + Math.Sin(-(t + 360/options*number) / 180f * Math.PI) * (241 - death) * 5 + 2 - 4;
            Y = (int)y;
            X = (int)x;

            realframe = (231 + (t + 360 / options * number) * 2) % 360 / 90f;
            if (owner == 1)
            {
                realframe = (497 + (t + 360 / options * number) * 2) % 360 / 90f;
                realframe = 4 - realframe;
            }
            frame = (int)realframe;
        }
    }
}
