using System;
using System.Collections.Generic;
using System.Drawing;
using SdlDotNet.Audio;
using SdlDotNet.Core;
using SdlDotNet.Graphics;
using SdlDotNet.Graphics.Primitives;
using SdlDotNet.Input;

namespace Shmup
{
    /// <summary>
    /// The program that owns the game: window, loop, state, collisions, drawing and sound. Update
    /// runs one tick and Draw shows it, so a tick can be stepped with no window.
    /// </summary>
    class Shmup
    {
        public static List<Projectile> proj = new List<Projectile>();
        public static int level = 1;
        public static int BGY = 0;
        public static bool multiplay = false;
        public static bool[] keys = new bool[512];

        public static int kbSpP1_Up = (int)Key.UpArrow;
        public static int kbSpP1_Down = (int)Key.DownArrow;
        public static int kbSpP1_Left = (int)Key.LeftArrow;
        public static int kbSpP1_Right = (int)Key.RightArrow;
        public static int kbSpP1_Shoot = (int)Key.Space;
        public static int kbMpP1_Up = (int)Key.W;
        public static int kbMpP1_Down = (int)Key.S;
        public static int kbMpP1_Left = (int)Key.A;
        public static int kbMpP1_Right = (int)Key.D;
        public static int kbMpP1_Shoot = (int)Key.Space;
        public static int kbMpP2_Up = (int)Key.UpArrow;
        public static int kbMpP2_Down = (int)Key.DownArrow;
        public static int kbMpP2_Left = (int)Key.LeftArrow;
        public static int kbMpP2_Right = (int)Key.RightArrow;
        public static int kbMpP2_Shoot = (int)Key.Return;

        public static Sound sfxEnemyhit, sfxExtralife, sfxBossRoar, sfxLaserCharge, sfxLaser, sfxShot9, sfxBossHurt,
            sfxBossDefeat, sfxThud, sfxTentacleDamage, sfxTentacleSweep1, sfxTentacleSweep2, sfxTentacleWarn;

        static Random master = new Random(0);

        public static List<Player> players = new List<Player>();

        static Surface screen;

        static void Main()
        {
            screen = Video.SetVideoMode(240, 320);
            Video.WindowCaption = "Shmup";
            string sfx = AppDomain.CurrentDomain.BaseDirectory + "sfx/";
            sfxEnemyhit = new Sound(sfx + "enemyhit.wav");
            sfxExtralife = new Sound(sfx + "extralife.wav");
            sfxBossRoar = new Sound(sfx + "bossroar.wav");
            sfxLaserCharge = new Sound(sfx + "lasercharge.wav");
            sfxLaser = new Sound(sfx + "laser.wav");
            sfxShot9 = new Sound(sfx + "shot9.wav");
            sfxBossHurt = new Sound(sfx + "bosshurt.wav");
            sfxBossDefeat = new Sound(sfx + "bossdefeat.wav");
            sfxThud = new Sound(sfx + "thud.wav");
            sfxTentacleDamage = new Sound(sfx + "tentacledamage.wav");
            sfxTentacleSweep1 = new Sound(sfx + "tentaclesweep1.wav");
            sfxTentacleSweep2 = new Sound(sfx + "tentaclesweep2.wav");
            sfxTentacleWarn = new Sound(sfx + "tentaclewarn.wav");

            StartGame();

            Events.KeyboardDown += (s, e) => keys[(int)e.Key] = true;
            Events.KeyboardUp += (s, e) => keys[(int)e.Key] = false;
            Events.Quit += (s, e) => Events.QuitApplication();
            Events.Tick += (s, e) => { Update(); Draw(); };
            Events.TargetFps = 60;
            Events.Run();
        }

        public static int getNewRandomSeed()
        {
            return master.Next();
        }

        public static Projectile StaticProcreate(int type, double x, double y, double angle, double speed, int shooter)
        {
            Projectile p = new Projectile(type, x, y, angle, speed, shooter);
            proj.Add(p);
            return p;
        }

        /// <summary>
        /// Sounds are loaded by Main only, so a tick stepped with no window plays nothing.
        /// </summary>
        public static void PlaySound(Sound s)
        {
            if (s != null)
                s.Play();
        }

        public static void StartGame()
        {
            master = new Random(0);
            proj.Clear();
            players.Clear();
            players.Add(new Player(0));
        }

        //-------------------------------------------------------------------------------
        public static void Update()
        {
            foreach (Player pl in players)
            {
                pl.Update(false, players.Count);
                if (pl.shoot)
                    StaticProcreate(0, pl.X + 9, pl.Y - 8, 90, 8, pl.id);
            }

            foreach (Projectile p in proj)
                p.Update();
            proj.RemoveAll(p => p.delete);
        }

        //-------------------------------------------------------------------------------
        static void Draw()
        {
            screen.Fill(Color.Black);

            List<Drawable> list = new List<Drawable>();
            list.AddRange(players);
            list.AddRange(proj);
            list.Sort(new SortDrawable());
            foreach (Drawable d in list)
            {
                Player pl = d as Player;
                if (pl != null && pl.visible)
                    Box(pl.X, pl.Y, 18, 18, pl.id == 0 ? Color.DeepSkyBlue : Color.LimeGreen);
                Projectile p = d as Projectile;
                if (p != null)
                    Box(p.X, p.Y, p.width, p.height, p.type < 4 ? Color.Yellow : Color.Magenta);
            }

            Box(0, 300, 240, 20, Color.DimGray);
            screen.Update();
        }

        static void Box(int x, int y, int width, int height, Color color)
        {
            screen.Draw(new Box(new Point(x, y), new Size(width, height)), color, false, true);
        }
    }
}
