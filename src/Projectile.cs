/*
 * Moves one bullet according to its type. The constructor sets the bullet's size and damage and
 * turns its angle and speed into a per-tick velocity. Each Update call first applies behaviour
 * tied to the type, such as shrinking, homing, frame cycling, spawning or steering, and then steps
 * the position. Angles are in degrees, with 0 pointing right and 90 pointing up the screen,
 * because the velocity uses the negated angle. The double x and y hold the exact position, and X
 * and Y are truncated copies refreshed after each move.
 */
using System;
using SdlDotNet;

namespace Shmup
{
    class Projectile : Drawable
    {
        public override int drawDepth
        {
            // Depth falls as the bullet's vertical centre moves down the screen; type 7 sits 40
            // lower than other types at the same centre.
            get { if (type == 7) return (int)(300 - (y + height / 2)) - 40; else return (int)(300 - (y + height / 2)); }
            set { base.drawDepth = value; }
        }
        #region Variables

        /// <summary>
        /// Read only by type 3 homing; while null, a type 3 bullet flies straight.
        /// </summary>
        public Enemy target = null;
        /// <summary>
        /// The counter is static, so it is shared by all projectiles: a call returns true when the
        /// value before the increment, mod 8, is 0 or 1, which is two of every eight calls.
        /// </summary>
        bool LaserCount()
        {
            return laserCounter++ % 8 < 2;
        }
        public int damage = 0;
        public int X = 0;
        public int Y = 0;
        static int laserCounter = 0;
        double x = 0;
        double y = 0;
        double xs = 0;
        double ys = 0;
        public int type = 0;
        /// <summary>
        /// Aim point for types 8 and 9, read on every Update.
        /// </summary>
        public int playerTargetX = 0;
        public int playerTargetY = 0;
        double angle = 90;
        double speed = 0;
        public int width = 3;
        public int height = 16;
        public bool delete = false;
        public int shooter = 3;
        /// <summary>
        /// Frame index, changed by types 1, 5, 7, 8 and 9.
        /// </summary>
        public int rot = 0;
        int timer = 0;
        System.Random rand = new System.Random();
        /// <summary>
        /// Returns the heading in degrees to the target, with the target y shifted by 3. The asin
        /// of the vertical gap over the distance gives -90..90; it is negated for targets to the
        /// right and mirrored through 180 otherwise. From (0,0) to (10,-13) the ratio is -10/√200
        /// and the asin is -45, so the result is 45, up and to the right; a target straight below
        /// gives 270.
        /// </summary>
        double GetDirections(double yourX, double yourY, int targetX, int targetY)
        {
			if (targetX > yourX)
        		return -Math.Asin((targetY - yourY + 3) / Math.Sqrt(Math.Pow(targetX - yourX, 2) + Math.Pow(targetY - yourY + 3, 2))) / Math.PI * 180;
            else
				return 180 + Math.Asin((targetY - yourY + 3) / Math.Sqrt(Math.Pow(targetX - yourX, 2) + Math.Pow(targetY - yourY + 3, 2))) / Math.PI * 180;
        }
        #endregion
        public Projectile(int Type, double Xpos, double Ypos, double Angle, double Speed, int Shooter)
        {
            type = Type;
            angle = Angle;
            speed = Speed;
            shooter = Shooter;
            // Replaces the generator created by the field initialiser.
            rand = new Random(Shmup.getNewRandomSeed());
            // Types 4 to 9 set only a size, so their damage stays 0; types outside 0 to 9 keep the
            // 3 by 16 field defaults.
            if (type == 0)
            {
                width = 3;
                height = 12;
                damage = 2;
            }
            if (type == 1)
            {
                width = 10;
                height = 10;
                damage = 14;
            }
            if (type == 2)
            {
                width = 6;
                height = 6;
                damage = 4;
            }
            if (type == 3)
            {
                width = 6;
                height = 6;
                damage = 4;
            }
            if (type == 4)
            {
                width = 6;
                height = 6;
            }
            if (type == 5)
            {
                width = 8;
                height = 8;
            }
            if (type == 6)
            {
                width = 8;
                height = 8;
            }
            if (type == 7)
            {
                width = 40;
                height = 18;
            }
            if (type == 8)
            {
                width = 12;
                height = 12;
            }
            if (type == 9)
            {
                width = 8;
                height = 8;
            }
            // x is the left edge, placed so that Xpos is the horizontal centre, and y is the top
            // edge. Example: type 7 at Xpos 100 gives x = 80.
            x = (Xpos - (width / 2f));
            y = Ypos;
            X = (int)x;
            Y = (int)y;
            // Angle 90 at speed 4 gives (0, -4), straight up; only types 3, 8 and 9 recompute the
            // velocity later.
            xs = Math.Cos(-Angle / 180 * Math.PI) * Speed;
            ys = Math.Sin(-Angle / 180 * Math.PI) * Speed;
        }
        public void Update()
        {
            // Type 1 shrinks in steps at ticks 12, 24 and 36, cutting damage from 14 to 12 to 10
            // to 7 and advancing the frame; the later two steps also shift x and y by 1. After
            // tick 36 the timer keeps counting with no further change.
            if (type == 1)
            {
                if (++timer == 12)
                {
                    width = 10;
                    damage = 12;
                    rot = 1;
                }
                if (timer == 24)
                {
                    width = 8;
                    x++;
                    y++;
                    damage = 10;
                    rot = 2;
                }
                if (timer == 36)
                {
                    width = 6;
                    x++;
                    y++;
                    damage = 7;
                    rot = 3;
                }

            }
            if (type == 3 && target != null)
            {
                // judge is normalised to 0..360; while the two angles differ by more than 180, one
                // of them is lifted by 360 so the 10-degree step takes the shorter way round.
                // angle itself is never wrapped back, so it can keep growing across turns.
                double judge = (GetDirections(x + width / 2, y + height / 2, target.X + target.width / 2, target.Y + target.height / 2) + 360) % 360;
                while (angle - judge > 180)
                    judge += 360;
                while (judge - angle > 180)
                    angle += 360;
                if (judge < angle)
                    angle -= 10;
                else if (judge > angle)
                    angle += 10;
                xs = Math.Cos(-angle / 180 * Math.PI) * speed;
                ys = Math.Sin(-angle / 180 * Math.PI) * speed;
            }
            if (type == 5)
            {
                // Frames 0 to 3 repeat, one per tick.
                rot = (rot + 1) % 4;
            }

            if (type == 7)
            {
                // Only the first Update picks the frame, so a laser keeps one frame for its whole
                // life: frame 2 for two of every eight lasers, frame 1 otherwise.
                if (++timer == 1)
                {
                    if (LaserCount())
                        rot = 2;
                    else
                        rot = 1;
                }
            }
            if (type == 8)
            {
                if (++timer % 5 == 0)
                {
                    // Together these three lines step rot backwards every fifth tick: 0 becomes 3,
                    // 3 becomes 2, and so on.
                    rot = 3 - rot;
                    rot = (rot + 1) % 4;
                    rot = 3 - rot;
                }
                // At ticks 15, 53, 91 and every 38 ticks after that, while the top edge is above
                // 300, a type 9 bullet is spawned at the centre with a random heading and speed 2.
                if (timer % 38 == 15)
                {
                    if (y < 300)
                    {
                        Shmup.StaticProcreate(9, x + width / 2, y + width / 2, rand.Next(0, 360), 2, 2);
                        Shmup.PlaySound(Shmup.sfxShot9);
                    }
                }
                double judge = (GetDirections(x + width / 2, y + height / 2, playerTargetX, playerTargetY) + 360) % 360;
                // Unlike type 3, the wrap is adjusted once rather than in a loop. Turning is 0.5
                // degrees per tick and happens only while the angle stays between 200 and 340,
                // which are downward headings.
                if (angle - judge > 180)
                    judge += 360;
                if (judge - angle > 180)
                    angle += 360;
                if (judge < angle && angle > 200)
                    angle -= 0.5;
                else if (judge > angle && angle < 340)
                    angle += 0.5;
                xs = Math.Cos(-angle / 180 * Math.PI) * speed;
                ys = Math.Sin(-angle / 180 * Math.PI) * speed;
            }
            if (type == 9)
            {
                if (++timer % 5 == 0)
                {
                    rot = 3 - rot;
                    rot = (rot + 1) % 4;
                    rot = 3 - rot;
                }
                // Same steering as type 8, without spawning.
                double judge = (GetDirections(x + width / 2, y + height / 2, playerTargetX, playerTargetY) + 360) % 360;
                if (angle - judge > 180)
                    judge += 360;
                if (judge - angle > 180)
                    angle += 360;
                if (judge < angle && angle > 200)
                    angle -= 0.5;
                else if (judge > angle && angle < 340)
                    angle += 0.5;
                xs = Math.Cos(-angle / 180 * Math.PI) * speed;
                ys = Math.Sin(-angle / 180 * Math.PI) * speed;
            }
            x += xs;
            y += ys;
            X = (int)x;
            Y = (int)y;
            // Flagged once the bullet lies fully above -80, below 320, left of -40 or right of
            // 280.
            if (y + height < -80 || y > 300 + 20 || x + width < -40 || x > 240 + 40)
                delete = true;
        }
    }
}
