/*
 * Runs a vertical shooter in a 240x320 window: Main loads the sounds, opens the intro and hooks
 * SdlDotNet events, so each tick, 60 a second, calls Update and then Draw. All state sits in
 * static fields, and Update dispatches on mode, from intro to title to game and back. StartIntro,
 * ShowTitle, StartGame and StartLevel each reset the part of that state the next mode needs. A
 * game tick spawns enemies from a per-level table, moves everything and settles hits and deaths.
 * It then drops deleted objects and picks game over, level clear, the next level or the ending.
 */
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
        /// <summary>
        /// Holds player and enemy shots together: types below 4 are tested against enemies and
        /// types 4 and up against the ships, and StaticProcreate is the one path in this class that
        /// adds to it.
        /// </summary>
        public static List<Projectile> proj = new List<Projectile>();
        public static int level = 1;
        /// <summary>
        /// Scroll offset in pixels, raised by one each game tick and reset by StartLevel; walls
        /// keep level coordinates and appear on screen at y + BGY.
        /// </summary>
        public static int BGY = 0;
        public static bool multiplay = false;
        /// <summary>
        /// Held state per key code, set by KeyDown and cleared by the KeyboardUp handler; a code
        /// must be below 512 to index it.
        /// </summary>
        public static bool[] keys = new bool[512];

        /// <summary>
        /// One-player bindings; UpdateTitle reads these for the menu as well, so the arrows and
        /// Space drive it whatever was last played.
        /// </summary>
        public static int kbSpP1_Up = (int)Key.UpArrow;
        public static int kbSpP1_Down = (int)Key.DownArrow;
        public static int kbSpP1_Left = (int)Key.LeftArrow;
        public static int kbSpP1_Right = (int)Key.RightArrow;
        public static int kbSpP1_Shoot = (int)Key.Space;
        /// <summary>
        /// With two players, player 1 moves on W, A, S and D and player 2 takes the arrows, while
        /// Space shoots for player 1 in both layouts.
        /// </summary>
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

        /// <summary>
        /// Seeded with 0 and seeded again by StartGame, so every game hands out the same series of
        /// seeds through getNewRandomSeed.
        /// </summary>
        static Random master = new Random(0);

        /// <summary>
        /// The HUD loop in UpdateGame indexes hud by pl.id, so each player's id must be its
        /// position in hud, which StartGame fills in player order.
        /// </summary>
        public static List<Player> players = new List<Player>();
        public static List<Enemy> enemies = new List<Enemy>();
        static List<Explosion> explosions = new List<Explosion>();
        static List<Particle> particles = new List<Particle>();
        static List<Shard> shards = new List<Shard>();
        public static List<Powerup> powerups = new List<Powerup>();
        /// <summary>
        /// Everything Draw writes as text; the hud entries and the title cursor live in this list
        /// too, so clearing it takes them off the screen.
        /// </summary>
        public static List<Text> texts = new List<Text>();
        static List<Text> hud = new List<Text>();

        /// <summary>
        /// Ticks since StartLevel; a spawn row fires once this reaches its first number.
        /// </summary>
        public static int levelTimer = 0;
        public static bool levelclear = false;
        /// <summary>
        /// Filled only while the level is 2, and emptied by StartLevel.
        /// </summary>
        public static List<Wall> walls = new List<Wall>();
        static List<BGmisc> bgmisc = new List<BGmisc>();
        // The position that enemies and their homing shots aim at.
        static int targetX, targetY;
        /// <summary>
        /// Points at the first number of the next unspawned row and moves by 5; reaching the row's
        /// length is one half of the level-clear test.
        /// </summary>
        static int spawnIndex = 0;
        // Counts the ticks of GAME OVER or of the ending before the game starts again.
        static int endTimer = 0;

        // Each level's spawns as (tick, type, x, y, power-up); x and y are the enemy's centre.
        static readonly int[][] spawns =
        {
            new int[]
            {
                60, 0, 60, -12, -1,   80, 0, 180, -12, -1,   100, 0, 120, -12, 1,
                240, 2, 40, -8, -1,   260, 2, 200, -8, -1,   280, 2, 120, -8, -1,
                420, 5, 60, -12, -1,   440, 5, 180, -12, 2,
                600, 1, 120, -32, -1,
                840, 4, 60, -12, -1,   860, 4, 180, -12, 3,
                1020, 0, 40, -12, -1,   1040, 0, 100, -12, -1,   1060, 0, 160, -12, -1,   1080, 0, 220, -12, -1,
                1260, 2, 80, -8, -1,   1280, 2, 160, -8, -1,   1300, 5, 120, -12, 1,
                1500, 1, 60, -32, -1,   1560, 1, 180, -32, -1,
                1800, 4, 120, -12, -1,   1820, 5, 40, -12, -1,   1840, 5, 200, -12, 2,
                2000, 0, 80, -12, -1,   2020, 0, 160, -12, -1,   2040, 2, 120, -8, -1,
                2400, 3, 120, -65, -1,
            },
            new int[]
            {
                60, 0, 80, -12, -1,   90, 0, 160, -12, -1,
                240, 2, 90, -8, -1,   260, 2, 150, -8, 1,
                420, 5, 80, -12, -1,   440, 5, 160, -12, -1,
                620, 1, 120, -32, 2,
                900, 4, 90, -12, -1,   920, 4, 150, -12, -1,
                1100, 0, 70, -12, -1,   1120, 0, 120, -12, -1,   1140, 0, 170, -12, -1,
                1340, 2, 100, -8, -1,   1360, 2, 140, -8, 3,   1380, 5, 120, -12, -1,
                1600, 1, 100, -32, -1,   1660, 1, 140, -32, -1,
                1900, 4, 120, -12, -1,   1920, 0, 80, -12, -1,   1940, 0, 160, -12, -1,
                2400, 6, 120, -59, -1,
            },
            new int[]
            {
                60, 4, 60, -12, -1,   80, 4, 180, -12, -1,
                240, 0, 40, -12, -1,   260, 0, 120, -12, 1,   280, 0, 200, -12, -1,
                440, 1, 60, -32, -1,   500, 1, 180, -32, -1,
                760, 2, 40, -8, -1,   780, 2, 120, -8, -1,   800, 2, 200, -8, 2,
                1000, 5, 40, -12, -1,   1020, 5, 120, -12, -1,   1040, 5, 200, -12, -1,
                1260, 4, 120, -12, 3,   1280, 0, 60, -12, -1,   1300, 0, 180, -12, -1,
                1560, 1, 120, -32, -1,
                1800, 2, 60, -8, -1,   1820, 2, 180, -8, -1,   1840, 4, 40, -12, -1,   1860, 4, 200, -12, -1,
                2400, 7, 120, -12, -1,
            },
            new int[]
            {
                60, 5, 40, -12, -1,   80, 5, 120, -12, -1,   100, 5, 200, -12, 2,
                300, 1, 60, -32, -1,   340, 1, 180, -32, -1,
                600, 0, 40, -12, -1,   620, 0, 100, -12, -1,   640, 0, 160, -12, -1,   660, 0, 220, -12, 1,
                860, 4, 60, -12, -1,   880, 4, 120, -12, -1,   900, 4, 180, -12, -1,
                1120, 2, 40, -8, -1,   1140, 2, 120, -8, 3,   1160, 2, 200, -8, -1,
                1400, 1, 120, -32, -1,   1460, 5, 40, -12, -1,   1480, 5, 200, -12, -1,
                1700, 0, 60, -12, -1,   1720, 0, 180, -12, -1,   1740, 4, 120, -12, -1,
                2400, 8, 120, 51, -1,
            },
            new int[]
            {
                60, 1, 60, -32, -1,   100, 1, 180, -32, 1,
                360, 4, 40, -12, -1,   380, 4, 120, -12, -1,   400, 4, 200, -12, -1,
                600, 0, 40, -12, -1,   620, 0, 100, -12, -1,   640, 0, 160, -12, -1,   660, 0, 220, -12, -1,
                860, 5, 60, -12, -1,   880, 5, 120, -12, 2,   900, 5, 180, -12, -1,
                1100, 2, 40, -8, -1,   1120, 2, 100, -8, -1,   1140, 2, 160, -8, -1,   1160, 2, 220, -8, -1,
                1400, 1, 60, -32, -1,   1440, 1, 180, -32, 3,   1500, 4, 120, -12, -1,
                1760, 0, 80, -12, -1,   1780, 0, 160, -12, -1,   1800, 5, 40, -12, -1,   1820, 5, 200, -12, -1,
                // The minions only fire from x 8, 55, 164 and 211.
                2400, 9, 19, -75, -1,   2400, 9, 66, -75, -1,   2400, 9, 175, -75, -1,   2400, 9, 222, -75, -1,
            },
        };

        static Surface screen;

        const int INTRO = 0, TITLE = 1, GAME = 2;
        static int mode = INTRO;
        // Ticks since the intro, the title or the game began.
        public static int timer = 0;
        // Keys pressed since the last tick.
        static List<int> pressed = new List<int>();
        static List<IntroShip> introShips = new List<IntroShip>();
        static List<IntroPilot> pilots = new List<IntroPilot>();
        static Text cursor;
        /// <summary>
        /// 0 for one player and 1 for two; it outlives ShowTitle, so the cursor comes back on the
        /// last pick.
        /// </summary>
        static int choice = 0;
        public static bool demo = false;
        /// <summary>
        /// Cycles 0, 1, 2, so idle titles show the demos of levels 1, 2 and 3 in turn.
        /// </summary>
        static int demoNumber = 0;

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

            // StartIntro sets up the intro state before the first tick reaches Update.
            StartIntro();

            // A press sets the held flag and is queued in pressed for the next tick; a release
            // only clears the flag.
            Events.KeyboardDown += (s, e) => KeyDown((int)e.Key);
            Events.KeyboardUp += (s, e) => keys[(int)e.Key] = false;
            Events.Quit += (s, e) => Events.QuitApplication();
            // Update runs before Draw, so each frame shows the state after its tick.
            Events.Tick += (s, e) => { Update(); Draw(); };
            Events.TargetFps = 60;
            Events.Run();
        }

        /// <summary>
        /// Every call moves master on, so the order of calls within a game decides which seed each
        /// object gets.
        /// </summary>
        public static int getNewRandomSeed()
        {
            return master.Next();
        }

        /// <summary>
        /// Stamps the aim point UpdateGame last set before the shot joins proj, and hands the shot
        /// back so the caller can set more, such as a homing target. A shot added while UpdateGame
        /// walks proj by index is still updated in that same tick, since that loop reads Count each
        /// time round.
        /// </summary>
        public static Projectile StaticProcreate(int type, double x, double y, double angle, double speed, int shooter)
        {
            Projectile p = new Projectile(type, x, y, angle, speed, shooter);
            p.playerTargetX = targetX;
            p.playerTargetY = targetY;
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

        /// <summary>
        /// pressed is cleared at the end of every Update, so a press between ticks is seen by
        /// exactly one tick.
        /// </summary>
        public static void KeyDown(int key)
        {
            keys[key] = true;
            pressed.Add(key);
        }

        public static void StartIntro()
        {
            mode = INTRO;
            timer = 0;
            IntroShip.Initialize();
            texts.Clear();
            introShips.Clear();
            pilots.Clear();
            // The pilots start just outside the 240-pixel-wide screen, at x -10 and 250, and head
            // for 100 and 140.
            pilots.Add(new IntroPilot(-10, 250, 0));
            pilots.Add(new IntroPilot(250, 250, 1));
            pilots[0].SetDestination(100, 200, 0.5f);
            pilots[1].SetDestination(140, 200, 0.5f);
        }

        static void UpdateIntro()
        {
            timer++;
            if (timer == 260)
                pilots.ForEach(p => p.SetMode(1));
            if (timer == 320)
                pilots.ForEach(p => p.SetMode(0));
            // From tick 75 on, one ship every 15 ticks, since 75 is the first multiple of 15 above
            // 60.
            if (timer > 60 && timer % 15 == 0)
                introShips.Add(new IntroShip(IntroShip.rand.Next(6)));
            pilots.ForEach(p => p.Update());
            introShips.ForEach(x => x.Update());
            introShips.RemoveAll(x => x.delete);
            // Any key or 600 ticks, ten seconds at 60 a second, ends the intro.
            if (pressed.Count > 0 || timer >= 600)
                ShowTitle();
        }

        /// <summary>
        /// Only texts is cleared here. Enemies, shots and the other game lists stay filled but
        /// unseen until StartGame or StartLevel clears them, since DrawGame runs only in GAME mode.
        /// </summary>
        public static void ShowTitle()
        {
            mode = TITLE;
            timer = 0;
            texts.Clear();
            texts.Add(new Text("1 PLAYER", 88, 180, 0));
            texts.Add(new Text("2 PLAYERS", 88, 200, 0));
            // The cursor sits 20 pixels lower for each step of choice, lining it up with the
            // picked line: y 180 for one player, 200 for two.
            cursor = new Text(">", 72, 180 + 20 * choice, 0);
            texts.Add(cursor);
        }

        /// <summary>
        /// Up and Down pick one or two players and Shoot starts; left idle, the title runs the next demo.
        /// </summary>
        static void UpdateTitle()
        {
            timer++;
            // Down is read after Up, so pressing both in one tick picks two players, and the
            // cursor moves before Shoot is read in the same tick.
            if (pressed.Contains(kbSpP1_Up))
                choice = 0;
            if (pressed.Contains(kbSpP1_Down))
                choice = 1;
            cursor.Y = 180 + 20 * choice;
            if (pressed.Contains(kbSpP1_Shoot))
                StartGame(choice + 1, -1);
            else if (timer >= 600)
            {
                // demoNumber moves on only after its demo starts, so the first idle title plays
                // demo 0.
                StartGame(1, demoNumber);
                demoNumber = (demoNumber + 1) % 3;
            }
        }

        /// <summary>
        /// A demo (whatDemo 0 to 2) plays level whatDemo + 1 by itself; -1 starts a real game.
        /// </summary>
        public static void StartGame(int count, int whatDemo)
        {
            master = new Random(0);
            mode = GAME;
            timer = 0;
            // Any whatDemo of 0 or more is a demo, and a demo always has one player whatever count
            // says.
            demo = whatDemo >= 0;
            multiplay = count == 2;
            endTimer = 0;
            explosions.Clear();
            particles.Clear();
            shards.Clear();
            powerups.Clear();
            texts.Clear();
            players.Clear();
            if (demo)
                players.Add(new Player(true, whatDemo));
            else
                for (int i = 0; i < count; i++)
                    players.Add(new Player(i));
            // One HUD line per player, 128 pixels apart on the row at y 306, shared between hud
            // for the score and texts for drawing.
            hud.Clear();
            foreach (Player pl in players)
            {
                hud.Add(new Text("", pl.id * 128, 306, 0));
                texts.Add(hud[hud.Count - 1]);
            }
            // Shots, enemies and walls are left for StartLevel to clear.
            StartLevel(demo ? whatDemo + 1 : 1);
        }

        /// <summary>
        /// Players still in the game enter again from the bottom, keeping their drones.
        /// </summary>
        public static void StartLevel(int n)
        {
            // n must run from 1 to the number of tables in spawns, since UpdateGame indexes
            // spawns[level - 1].
            level = n;
            levelTimer = 0;
            spawnIndex = 0;
            BGY = 0;
            levelclear = false;
            proj.Clear();
            enemies.Clear();
            walls.Clear();
            bgmisc.Clear();
            foreach (Player pl in players)
            {
                pl.goforward = false;
                // A player below 0 lives stays out and keeps the deathtimer its last death set.
                if (pl.lives >= 0)
                {
                    pl.notdead = true;
                    // The hit test and the pickups need deathtimer 0, so 240 keeps a returning
                    // ship out of both.
                    pl.deathtimer = 240;
                }
            }
            texts.Add(new Text("STAGE " + level, 88, 140, 180));
        }

        //-------------------------------------------------------------------------------
        public static void Update()
        {
            // In a demo, any key or a timer past 2700 ticks (45 seconds) goes back to the title.
            // The short-circuit means timer counts only ticks with no key, and in a real game it
            // isn't raised here at all.
            if (mode == INTRO)
                UpdateIntro();
            else if (mode == TITLE)
                UpdateTitle();
            else if (demo && (pressed.Count > 0 || ++timer > 2700))
                ShowTitle();
            else
                UpdateGame();
            // Cleared in every mode, so a press is never carried into a second tick.
            pressed.Clear();
        }

        static void UpdateGame()
        {
            levelTimer++;
            BGY++;
            // One background piece every 40 ticks, each with its own seed; they fall a pixel a
            // tick and go once past y 300, the top of the HUD bar.
            if (levelTimer % 40 == 0)
                bgmisc.Add(new BGmisc(getNewRandomSeed()));
            foreach (BGmisc b in bgmisc)
                b.delete = ++b.y > 300;
            // Level 2 runs between two columns of wall tiles, added above the top as it scrolls.
            if (level == 2)
            {
                // Rows grow upward from the last wall added, or from y 300 when there is none,
                // until the newest row lies wholly above the screen top at the current scroll.
                // Walls pushed below y 300 on screen are marked for removal.
                double top = walls.Count == 0 ? 300 : walls[walls.Count - 1].y;
                for (; top + BGY > -Wall.height; top -= Wall.height)
                {
                    walls.Add(new Wall(0, top - Wall.height));
                    walls.Add(new Wall(6, top - Wall.height));
                }
                foreach (Wall w in walls)
                    w.delete = w.y + BGY > 300;
            }
            // Each row reads as tick, type, x, y and power-up, with -1 for none. Rows due by the
            // same tick spawn together, as level 5's four minions at 2400 do, and a jump in
            // levelTimer spawns every row already due.
            while (spawnIndex < spawns[level - 1].Length && spawns[level - 1][spawnIndex] <= levelTimer)
            {
                int[] t = spawns[level - 1];
                enemies.Add(new Enemy(t[spawnIndex + 1], t[spawnIndex + 2], t[spawnIndex + 3], t[spawnIndex + 4]));
                spawnIndex += 5;
            }

            // Enemies aim at the first player still in the game.
            Player target = players.Find(pl => pl.lives >= 0) ?? players[0];
            // The +9 aims at the centre of the 18x18 ship; once every player is out, players[0] is
            // still the target.
            targetX = target.X + 9;
            targetY = target.Y + 9;
            foreach (Player pl in players)
            {
                pl.Update(levelclear, players.Count);
                if (pl.shoot)
                    StaticProcreate(0, pl.X + 9, pl.Y - 8, 90, 8, pl.id);
                foreach (Option o in pl.option)
                {
                    if (!o.shoot)
                        continue;
                    Projectile p = StaticProcreate(o.weapon, o.X + 3, o.Y, 90, 8, pl.id);
                    // A weapon 3 shot homes on the living enemy nearest its option at the moment
                    // of firing, which is null when none is left.
                    if (o.weapon == 3)
                        p.target = Nearest(o.X, o.Y);
                }
            }

            foreach (Enemy e in enemies)
            {
                e.Update(targetX, targetY);
                // Shooter 2 marks enemy shots; player shots carry their player's id, which Hit
                // uses to credit the score.
                if (e.shoot != 0)
                    StaticProcreate(e.shoot, e.X + e.proX, e.Y + e.proY, e.projdir, e.projspeed, 2);
            }

            // Type 8 shots drop new ones into proj as they update.
            for (int i = 0; i < proj.Count; i++)
            {
                Projectile p = proj[i];
                p.Update();
                // Enemy shots and spent shots skip the enemy check, so a shot hits at most once.
                if (p.type >= 4 || p.delete)
                    continue;
                // Only the first living enemy in list order whose box meets the shot is hit.
                Enemy e = enemies.Find(en => Living(en) && en.CheckCollision(p.X, p.Y, p.width, p.height));
                if (e != null)
                    Hit(e, p);
            }

            foreach (Player pl in players)
            {
                // Only the middle 6x6 of the 18x18 ship can be hit, and only once it is in play.
                int hx = pl.X + 6, hy = pl.Y + 6;
                // Wall boxes are in level coordinates, so the hitbox is moved by -BGY to meet
                // them. Tentacle segments count as 22x22 squares, and only while visibleAndLethal.
                // Several hits in one tick still cost one life.
                if (pl.deathtimer == 0 && (proj.Exists(p => p.type >= 4 && Overlap(p.X, p.Y, p.width, p.height, hx, hy, 6, 6))
                    || enemies.Exists(e => Living(e) && e.CheckCollision(hx, hy, 6, 6))
                    || walls.Exists(w => w.CheckCollision(hx, hy - BGY, 6, 6))
                    || enemies.Exists(e => e.tentacles.Exists(t => t.GetSubSegments().Exists(g => g.visibleAndLethal && Overlap(g.X, g.Y, 22, 22, hx, hy, 6, 6))))))
                {
                    pl.lives--;
                    explosions.Add(new Explosion(1, pl.X + 9, pl.Y + 9, 1));
                    // Below 0 lives the player is out until an extra life brings it back.
                    pl.deathtimer = pl.lives < 0 ? int.MaxValue : 240;
                }
                foreach (Powerup u in powerups)
                {
                    // Pickups test the whole 18x18 ship against the 12x12 power-up, and the delete
                    // check keeps two ships from taking the same one in one tick.
                    if (pl.deathtimer == 0 && !u.delete && Overlap(u.X, u.Y, 12, 12, pl.X, pl.Y, 18, 18))
                    {
                        pl.AddOption(u.type);
                        u.delete = true;
                    }
                }
            }

            foreach (Explosion x in explosions)
                x.Update();
            foreach (Particle x in particles)
                x.Update();
            foreach (Shard x in shards)
                x.Update();
            foreach (Powerup x in powerups)
                x.Update();
            // Lives below 0 show as L0, so a player who is out reads 0 rather than -1.
            foreach (Player pl in players)
                hud[pl.id].text = (pl.id + 1) + "P " + pl.Score + " L" + Math.Max(pl.lives, 0);
            foreach (Text x in texts)
                x.Update();

            // A boss is finished once its own countdown takes it to -240 lives.
            foreach (Enemy e in enemies)
            {
                if (e.boss && e.lives <= -240)
                {
                    // deathTimer 0 lets the removal below drop the boss in this same tick.
                    e.delete = true;
                    e.deathTimer = 0;
                    // The explosions sit at 0, 1/3, 2/3 and the full width of the boss: for a
                    // width of 120 they fall at X, X+40, X+80 and X+120.
                    for (int i = 0; i < 4; i++)
                        explosions.Add(new Explosion(1, e.X + e.width * i / 3, e.Y + e.height / 2, 2));
                }
            }

            // Removal waits until every list has been walked, so no foreach sees its list change;
            // a deleted enemy stays while its deathTimer is not 0.
            proj.RemoveAll(p => p.delete);
            enemies.RemoveAll(e => e.delete && e.deathTimer == 0);
            walls.RemoveAll(x => x.delete);
            bgmisc.RemoveAll(x => x.delete);
            explosions.RemoveAll(x => x.delete);
            particles.RemoveAll(x => x.delete);
            shards.RemoveAll(x => x.delete);
            powerups.RemoveAll(x => x.delete);
            texts.RemoveAll(x => x.delete);

            // Game over is tested first, so a level cleared with every player out still ends in
            // GAME OVER.
            if (endTimer == 0 && players.TrueForAll(pl => pl.lives < 0))
            {
                endTimer = 1;
                texts.Add(new Text("GAME OVER", 84, 140, 0));
            }
            else if (!levelclear && spawnIndex == spawns[level - 1].Length && enemies.Count == 0)
            {
                // Clearing needs every row spawned and no enemy left; the ships then fly forward,
                // and goforwardEnding marks the last level.
                levelclear = true;
                foreach (Player pl in players)
                {
                    pl.goforward = true;
                    pl.goforwardEnding = level == spawns.Length;
                }
            }
            else if (levelclear && endTimer == 0 && players.TrueForAll(pl => pl.lives < 0 || pl.Y < -40))
            {
                // The next level starts once every ship still in play is above y -40. After the
                // last level, the ending text runs the same countdown as GAME OVER.
                if (level < spawns.Length)
                    StartLevel(level + 1);
                else
                {
                    endTimer = 1;
                    texts.Add(new Text("CONGRATULATIONS", 60, 140, 0));
                }
            }
            // endTimer is 1 when set and is raised in that same tick, so ShowTitle runs on the
            // 240th tick, counting the one that set it.
            if (endTimer > 0 && ++endTimer > 240)
                ShowTitle();
        }

        /// <summary>
        /// A player shot that hits a living enemy; the shot that takes it to 0 lives scores for its shooter.
        /// </summary>
        static void Hit(Enemy e, Projectile p)
        {
            // Any lives value of 0 or less ends Living, so later shots pass this enemy by and the
            // score is paid once.
            e.lives -= p.damage;
            e.hit = 3;
            PlaySound(sfxEnemyhit);
            p.delete = true;
            explosions.Add(new Explosion(2, p.X + p.width / 2, p.Y, 1));
            for (int i = 0; i < 3; i++)
                particles.Add(new Particle(p.X + p.width / 2, p.Y, 60 + i * 30, 2, 0, Color.Orange));
            if (e.lives > 0)
                return;

            foreach (Player pl in players)
                if (pl.id == p.shooter)
                    pl.Score += e.score;
            // The integer centre of the enemy, where the explosion, six shards 60 degrees apart
            // and any power-up (its 12x12 box centred by the -6) appear.
            int cx = e.X + e.width / 2, cy = e.Y + e.height / 2;
            explosions.Add(new Explosion(e.Expl, cx, cy, 1));
            for (int i = 0; i < 6; i++)
                shards.Add(new Shard(cx, cy, i * 60, 1.5, 0, 3));
            if (e.powerup >= 0)
                powerups.Add(new Powerup(e.powerup, cx - 6, cy - 6));
            // A boss stays in enemies through its countdown to -240, which UpdateGame watches.
            if (!e.boss)
                e.delete = true;
        }

        /// <summary>
        /// The living enemy closest to a point, or null when there is none.
        /// </summary>
        static Enemy Nearest(int x, int y)
        {
            Enemy nearest = null;
            double best = double.MaxValue;
            foreach (Enemy e in enemies)
            {
                // Squared distance is enough to compare, so no root is taken. Ties keep the first
                // enemy in list order, and dead enemies are measured but never chosen.
                double d = Math.Pow(e.X + e.width / 2 - x, 2) + Math.Pow(e.Y + e.height / 2 - y, 2);
                if (Living(e) && d < best)
                {
                    best = d;
                    nearest = e;
                }
            }
            return nearest;
        }

        static bool Living(Enemy e)
        {
            return e.lives > 0 && !e.delete;
        }

        static bool Overlap(int x1, int y1, int w1, int h1, int x2, int y2, int w2, int h2)
        {
            // The tests are strict, so boxes that only share an edge don't overlap: (0, 0, 6, 6)
            // against (6, 0, 6, 6) fails on 0 + 6 > 6.
            return x1 + w1 > x2 && x1 < x2 + w2 && y1 + h1 > y2 && y1 < y2 + h2;
        }

        //-------------------------------------------------------------------------------
        static void Draw()
        {
            screen.Fill(Color.Black);
            if (mode == INTRO)
            {
                foreach (IntroShip x in introShips)
                    Box(x.X, x.Y, 6, 6, Color.Silver);
                foreach (IntroPilot x in pilots)
                    Box(x.X, x.Y, 8, 12, x.type == 0 ? Color.DeepSkyBlue : Color.LimeGreen);
            }
            // DrawGame paints before the text loop below, so texts cover the playfield and the HUD
            // bar.
            if (mode == GAME)
                DrawGame();
            // Each glyph is a blank 8x8 cell; spaces are left out so words stand apart.
            foreach (Text t in texts)
                for (int i = 0; i < t.text.Length; i++)
                    if (t.text[i] != ' ')
                        Box(t.X + t.TX[i], t.Y, 7, 7, Color.White);
            screen.Update();
        }

        static void DrawGame()
        {
            // Background pieces, boss necks and tentacle segments go down first, under everything
            // in the sorted list.
            foreach (BGmisc b in bgmisc)
                Box(b.X, (int)b.y, 16, 16, Color.FromArgb(24, 32, 48));
            foreach (Enemy e in enemies)
            {
                // Necks are raised by their altitude; segments are drawn only while
                // visibleAndLethal, the same rule the ship hit test uses.
                foreach (BossNeck n in e.neck)
                    Box(n.X, n.Y - n.altitude, 26, 20, Color.DarkRed);
                foreach (BossTentacle t in e.tentacles)
                    foreach (BossTentacle g in t.GetSubSegments())
                        if (g.visibleAndLethal)
                            Box(g.X, g.Y, 22, 22, Color.Purple);
            }

            List<Drawable> list = new List<Drawable>();
            // Players who are out or not visible, and shards not visible, are left out;
            // SortDrawable orders the rest.
            list.AddRange(players.FindAll(pl => pl.lives >= 0 && pl.visible));
            list.AddRange(enemies);
            list.AddRange(proj);
            list.AddRange(shards.FindAll(x => x.visible));
            list.AddRange(walls);
            list.Sort(new SortDrawable());
            foreach (Drawable d in list)
            {
                Player pl = d as Player;
                if (pl != null)
                    Box(pl.X, pl.Y, 18, 18, pl.id == 0 ? Color.DeepSkyBlue : Color.LimeGreen);
                Enemy e = d as Enemy;
                if (e != null)
                    Box(e.X, e.Y, e.width, e.height, e.hit > 0 ? Color.White : Color.Firebrick);
                Projectile p = d as Projectile;
                if (p != null)
                    Box(p.X, p.Y, p.width, p.height, p.type < 4 ? Color.Yellow : Color.Magenta);
                Wall w = d as Wall;
                // Walls move onto the screen by BGY, as in the hit test.
                if (w != null)
                    Box(w.X, (int)w.y + BGY, Wall.width, Wall.height, Color.SlateGray);
                // A shard is drawn raised by its height.
                Shard sh = d as Shard;
                if (sh != null)
                    Box(sh.X, sh.Y - (int)sh.height, 3, 3, Color.Gray);
            }
            foreach (Explosion x in explosions)
                Box(x.X, x.Y, x.width * x.scale, x.width * x.scale, Color.DarkOrange);
            foreach (Particle x in particles)
                Box(x.X, x.Y, x.size, x.size, x.color);
            foreach (Powerup x in powerups)
                if (x.visible)
                    Box(x.X, x.Y, 12, 12, Color.SpringGreen);
            foreach (Player pl in players)
                if (pl.lives >= 0)
                    foreach (Option o in pl.option)
                        Box(o.X, o.Y, 6, 8, Color.LightSkyBlue);

            // The HUD bar from y 300 down is painted after all game objects and covers anything
            // below the playfield; Draw then writes the hud texts over it.
            Box(0, 300, 240, 20, Color.DimGray);
        }

        static void Box(int x, int y, int width, int height, Color color)
        {
            screen.Draw(new Box(new Point(x, y), new Size(width, height)), color, false, true);
        }
    }
}
