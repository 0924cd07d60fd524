/*
 * Simulates a debris piece that slides across the ground while a separate height value bounces
 * under gravity; the piece blinks and expires after a random lifetime. Each Update moves the piece
 * by its velocity, subtracts 0.15 of gravity from the vertical speed, and on each landing bounces,
 * scatters and slows it.
 */
using System;
using SdlDotNet;

namespace Shmup
{
    class Shard : Drawable
    {
        Random rand;
        public override int drawDepth
        {
            get { return (int)((300 + 32) - (y + height / 2)); }
            set { base.drawDepth = value; }
        }
        #region Variables

        double xs = 0;
        double ys = 0;
        double x = 0;
        double y = 0;
        public int X = 0;
        public int Y = 0;
        public double height = 0;
        double hs = 0;
        public byte image = 0;
        public bool delete = false;
        int deathtimer = 1000;
        public bool visible = true;
        #endregion
        public Shard(int startX, int startY, double Angle, double Speed, double Height, double HeightSpeed)
        {
            // Seeded from this object's hash code; the lifetime is 90 to 229 ticks and the image
            // is 0 to 4.
            rand = new Random(GetHashCode());
            x = startX;
            y = startY;
            deathtimer = rand.Next(90, 230);
            image = (byte)rand.Next(0, 5);
            xs = Math.Cos(-Angle / 180 * Math.PI) * Speed;
            ys = Math.Sin(-Angle / 180 * Math.PI) * Speed;
            height = Height;
            hs = HeightSpeed;
            X = (int)x;
            Y = (int)y;
        }
        public void Update()
        {
            x += xs;
            y += ys;
            hs -= 0.15;
            height += hs;
            if (height < 0)
            {
                // A landing slower than 0.9 stops the bounce; otherwise the speed reverses and
                // keeps 40 to 89.9 percent. Once hs is 0, every later tick lands again with hs at
                // -0.15, which resets it to 0, and xs and ys are multiplied by 0.9 with no
                // scatter, so the piece slides to a stop.
                if (hs > -0.9 && hs < 0.1)
                    hs = 0;
                else
                    hs = -hs * rand.Next(400, 900) * 0.001;
                xs += (-0.25 + rand.Next(500) * 0.001) * 0.8 * -hs;
                ys += (-0.25 + rand.Next(500) * 0.001) * 0.8 * -hs;
                xs *= 0.9;
                ys *= 0.9;
                height = 0;
            }
            X = (int)x;
            Y = (int)y;
            // Blinks on alternate ticks during its last 75 ticks.
            if (--deathtimer < 75)
            {
                visible = deathtimer % 2 == 0;
            }
            if (deathtimer <= 0)
                delete = true;
        }
    }
}
