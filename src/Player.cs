/*
 * Moves one ship each frame. Update takes input from the Shmup.keys array or from a scripted demo
 * track, turns held keys into damped velocity, clamps the ship to a 240 by 300 field, and copies
 * its double position into the public X and Y. The single deathtimer counter runs the respawn:
 * above 140 it flies the ship up from below the field, and below that it counts down while visible
 * blinks. Update also updates Option drones that match the current weapon and runs the death path
 * for the others, while AddOption switches weapon and adds drones.
 */
using System;
using System.Collections.Generic;
using SdlDotNet.Graphics;
using SdlDotNet.Input;
using SdlDotNet.Graphics.Primitives;

namespace Shmup
{
    class Player : Drawable
    {

        public int lives = 2;

        private int score = 0;
        /// <summary>
        /// An extra life is given when the new remainder modulo 50000 is smaller than the old one,
        /// meaning a 50000 boundary was crossed: 49000 to 51000 gives 1000 &lt; 49000. When lives
        /// is below zero, deathtimer is first set to 140, so the ship skips the fly-in branch
        /// (which needs more than 140) and goes straight to blinking play.
        /// </summary>
        public int Score { get { return score; } set { if (((value % 50000) < (score % 50000))) { Shmup.PlaySound(Shmup.sfxExtralife); if (lives < 0) { deathtimer = 140; } lives++; } score = value; } }
        //-------------
        public int X = 110;
        public int Y = 320;

        /// <summary>
        /// This is the true position. X and Y are truncated copies refreshed at the end of every
        /// Update, so writes made only to X are lost; setActualXNotJustPublicX sets both.
        /// </summary>
        private double x = 112;
        private double y = 320;

        //......
        public double xs = 0;
        /// <summary>
        /// These are per-frame velocities, added to the position and then halved on every normal
        /// frame.
        /// </summary>
        public double ys = 0;
        //.......
        public int maxspeed = 6;

        public bool shoot = false;
        /// <summary>
        /// shoot is true only on frames where a shot is fired after the cooldown; wannaShoot is
        /// true on every frame the shoot key is held.
        /// </summary>
        public bool wannaShoot = false;

        public int weapon = 0;

        private int shoottimer = 0;
        /// <summary>
        /// shootspeed is the cooldown in frames. While the key is held a shot fires on frames 1, 6,
        /// 11 and so on, because shoottimer is reset to 5 and then counts down to 0.
        /// </summary>
        private int shootspeed = 5;

        /// <summary>
        /// Starting at 200 puts a new player into the fly-in branch of Update before normal control
        /// begins.
        /// </summary>
        public int deathtimer = 200;

        /// <summary>
        /// Input is ignored while this is 15 or more. While it stays at 15 or more after its
        /// per-frame decrement, velocity is zeroed.
        /// </summary>
        public int paralysisTimer = 0;


        public bool visible = true;

        public bool goforward = false;
        public bool goforwardEnding = false;

        /// <summary>
        /// This is true until the first frame of normal play. The respawn reset checks it so that
        /// weapon and speed are cleared only after a real life, not on the first spawn.
        /// </summary>
        public bool notdead = true;

        public int id = 0;

        /// <summary>
        /// frame cycles 0 to 7. frame2 is the tilt pose: 1 is level, 0 is left and 2 is right.
        /// </summary>
        public int frame = 0;

        public int frame2 = 1;

        public List<Option> option = new List<Option>();

        //--------------------------DEMO--------------------
        private List<int> demostep = new List<int>();

        /// <summary>
        /// Indexed as [demo][key][step], with keys in the order up, down, left, right, shoot that
        /// demokeypress uses. Each list alternates released and pressed durations.
        /// </summary>
        private List<List<List<int>>> demokeytime = new List<List<List<int>>>();
        //--------------------------------------------------
        private bool demo = false;
        /// <summary>
        /// Selects one of the three tracks that initdemo builds.
        /// </summary>
        private int currentDemo = 0;

        //--------------------------------------------------
        private bool prevkbLeft = false;
        private bool prevkbRight = false;
        private bool prevkbUp = false;
        private bool prevkbDown = false;
        private bool prevkbShoot = false;
        //--------------------------------------------------
        private int kbIntUp = 0;
        /// <summary>
        /// These hold indexes into Shmup.keys and are chosen once in InitializePlayer.
        /// </summary>
        private int kbIntDown = 0;
        private int kbIntLeft = 0;
        private int kbIntRight = 0;
        private int kbIntShoot = 0;
        //--------------------------------------------------
        public int regcount = 0;
        /// <summary>
        /// These are recounted every Update: options that match weapon, and options that don't.
        /// </summary>
        public int deathcount = 0;
        //--------------------------------------------------
        private byte flashSwitch = 2;

        //-----------------------------------------------------------------------------
        public override int drawDepth
        {
            get
            {
                // A lower y gives a higher depth. flashSwitch adds 0 or 8 on alternating frames,
                // so at y 100 the depth alternates between 192 and 200. Before the first Update,
                // flashSwitch is 2 and adds 16.
                return 
                        (int)(300 - (y + 8))                    //force depth ( 300 - y) since hw is always 300
                        + (flashSwitch * 8);                    //make flashing depth jump
            }

            set
            {
                // The getter never reads the stored base value, so a value set here has no effect
                // on the depth that is returned.
                base.drawDepth = value;
            }
        }
        //-------------------------------------------------------------------------------
        public Player()
        {
            demo = false;
            InitializePlayer();
        }

        public Player(int Id)
        {
            demo = false;
            id = Id;
            InitializePlayer();
        }

        /// <summary>
        /// The demo constructor leaves id at 0, so a demo ship gets player-one keys and flash
        /// phase.
        /// </summary>
        public Player(bool Demo, int whatDemo)
        {
            demo = Demo;
            currentDemo = whatDemo;
            InitializePlayer();
        }

        //-------------------------------------------------------------------------------
        private void InitializePlayer()
        {
            // initdemo must run before any Update on a demo ship, because demokeypress indexes the
            // lists it fills.
            if (demo)
            {
                initdemo();
            }

            if (Shmup.multiplay == false)
            {
                kbIntUp = Shmup.kbSpP1_Up;
                kbIntDown = Shmup.kbSpP1_Down;
                kbIntLeft = Shmup.kbSpP1_Left;
                kbIntRight = Shmup.kbSpP1_Right;
                kbIntShoot = Shmup.kbSpP1_Shoot;
            }
            else
            {
                // In multiplayer, id 0 takes the P1 bindings and any other id takes P2. In single
                // player the P1 set is used whatever the id.
                if (id == 0)
                {
                    kbIntUp = Shmup.kbMpP1_Up;
                    kbIntDown = Shmup.kbMpP1_Down;
                    kbIntLeft = Shmup.kbMpP1_Left;
                    kbIntRight = Shmup.kbMpP1_Right;
                    kbIntShoot = Shmup.kbMpP1_Shoot;
                }
                else
                {
                    kbIntUp = Shmup.kbMpP2_Up;
                    kbIntDown = Shmup.kbMpP2_Down;
                    kbIntLeft = Shmup.kbMpP2_Left;
                    kbIntRight = Shmup.kbMpP2_Right;
                    kbIntShoot = Shmup.kbMpP2_Shoot;
                }
            }
        }
        //-------------------------------------------------------------------------------
        public void Update(bool levelclear, int players)
        {
            // 2 means the phase is not set yet. The first Update sets it to the id, so ids 0 and 1
            // start on opposite phases.
            if (flashSwitch == 2)
            { flashSwitch = (byte)id; }
            //------------------------------------------------
            if (lives < 0)
            {
                // Once lives goes below zero, the cooldown doubles to 10 frames for the rest of
                // this object's life.
                shootspeed = 10;
            }
            //------------------------------------------------
            shoot = false;

            frame = (frame + 1) % 8;
            frame2 = 1;

            bool kbShoot = false;
            wannaShoot = false;
            //-------------------
            if (deathtimer > 140)
            {
                // Nothing in this class raises deathtimer above 200, so this reset runs only when
                // it is set to 240 or more from outside.
                if (deathtimer == 240)
                {
                    x = 112;
                    y = 320;
                    xs = 0;
                    ys = 0;
                    if (!notdead)
                    {
                        maxspeed = 6;
                        weapon = 0;
                    }
                }

                // This gives an upward launch from y 320, which is below the 300-high field. The
                // 0.97 decay that starts at 149 slows the climb before control is handed over at
                // 140.
                if (deathtimer == 180)
                {
                    ys = -2.5;
                    // Spreads players apart in two-player games, e.g. id 0 at x 87 and id 1 at x
                    // 137; with one player (players 1) the offset is zero.
                    x = 112 + ((-25+50*id) * (players-1));
                }

                if (deathtimer < 150)
                {
                    ys *= 0.97;
                }

                deathtimer--;

                x += xs;
                y += ys;
            }
            else
            {
                // From here on, the ship is in normal play or in the goforward exit.
                notdead = false;

                // The exit first slides x one pixel per frame to 112 with the matching tilt, then
                // accelerates upward by 0.05 each frame. goforwardEnding skips the centring step.
                // No clamping is done here, so the ship can leave the field.
                if (goforward)
                {
                    if (!goforwardEnding)
                    {
                        if (((int)x) > 112) { x -= 1; frame2 = 0; }
                        if (((int)x) < 112) { x += 1; frame2 = 2; }
                    }
                    if ((((int)x) == 112) || (goforwardEnding))
                    {
                        ys += -0.05;
                    }
                    y += ys;
                }
                else
                {
                    if (shoottimer > 0)
                    {
                        shoottimer--;
                    }

                    // In normal play, the remaining deathtimer is the blink period after a respawn
                    // and stops at 0.
                    if (deathtimer > 0)
                    {
                        deathtimer--;
                    }


                    bool kbLeft = false;
                    bool kbRight = false;
                    bool kbUp = false;
                    bool kbDown = false;
                    // Demo playback advances its tracks only on frames that reach this point, so
                    // fly-in, exit and respawn frames don't use up the script.
                    if (demo)
                    {
                        kbLeft = demokeypress("left");
                        kbRight = demokeypress("right");
                        kbUp = demokeypress("up");
                        kbDown = demokeypress("down");
                        kbShoot = demokeypress("shoot");
                    }
                    else
                    {
                        kbLeft = Shmup.keys[kbIntLeft];
                        kbRight = Shmup.keys[kbIntRight];
                        kbUp = Shmup.keys[kbIntUp];
                        kbDown = Shmup.keys[kbIntDown];
                        kbShoot = Shmup.keys[kbIntShoot];

                        prevkbUp = kbUp;
                        prevkbDown = kbDown;
                        prevkbLeft = kbLeft;
                        prevkbRight = kbRight;
                        prevkbShoot = kbShoot;

                    }

                    //if clear stop that, if paralysed stop it/.

                    if (!levelclear && paralysisTimer < 15)
                    {
                        // Each held direction adds 3 (half of maxspeed 6) and the halving below
                        // then damps it. Holding right from rest gives xs 1.5, 2.25, 2.625, 2.81,
                        // 2.91, 2.95, which settles toward 3 pixels per frame; the tilt pose
                        // appears on the sixth frame, when xs passes 2.92.
                        if (kbLeft)
                        {
                            if (xs > -maxspeed)
                            {
                                xs -= maxspeed * 0.5;
                            }
                        }

                        if (kbRight)
                        {
                            if (xs < maxspeed)
                            {
                                xs += maxspeed * 0.5;
                            }
                        }

                        if (kbUp)
                        {
                            if (ys > -maxspeed)
                            {
                                ys -= maxspeed * 0.5;
                            }
                        }

                        if (kbDown)
                        {
                            if (ys < maxspeed)
                            {
                                ys += maxspeed * 0.5;
                            }
                        }

                        if (kbShoot)
                        {
                            // The cooldown is checked but not decremented here, because the
                            // decrement above already ran this frame.
                            if (shoottimer == 0)
                            {
                                shoottimer = shootspeed;
                                shoot = true;
                            }
                            wannaShoot = true;
                        }
                    }

                    if (paralysisTimer > 0)
                    {
                        paralysisTimer--;
                        // The gate above read the timer before this decrement, so a timer at 15
                        // blocks input on this frame but leaves velocity alone.
                        if (paralysisTimer >= 15)
                        {
                            xs = 0;
                            ys = 0;
                        }
                    }


                    xs *= 0.5;
                    ys *= 0.5;

                    // Without this snap, repeated halving would leave a tiny drift that never
                    // reaches zero.
                    if (Math.Abs(xs) < 0.1) { xs = 0; }
                    if (Math.Abs(ys) < 0.1) { ys = 0; }

                    x += xs;
                    y += ys;

                    // The clamp keeps x within -5 to 228 and y within -5 to 288. The offsets let
                    // the ship overhang the edges slightly.
                    if (x + 12 > 240) { x = 240 - 12; }
                    if (x + 5 < 0) { x = 0 - 5; }
                    if (y + 12 > 300) { y = 300 - 12; }
                    if (y + 5 < 0) { y = 0 - 5; }
                }
            }

            // These run after the goforward pose as well, so a fast horizontal speed overrides the
            // pose set there.
            if (xs > 2.92) { frame2 = 2; }
            if (xs < -2.92) { frame2 = 0; }

            X = (int)x;
            Y = (int)y;

            regcount = 0;
            deathcount = 0;
            // The counts are passed to each option so it can place itself by index among its own
            // group.
            for (int i = 0; i < option.Count; i++)
            {
                if (option[i].weapon == weapon)
                {
                    regcount++;
                }
                else
                {
                    deathcount++;
                }
            }

            int drawn = 0;
            int deathdrawn = 0;
            for (int i = 0; i < option.Count; i++)
            {
                if (option[i].weapon == weapon)
                {
                    // The fifth argument is true during level clear or whenever deathtimer is 140
                    // or more, which covers the respawn fly-in.
                    option[i].Update(X, Y, regcount, drawn, levelclear || !(deathtimer < 140), kbShoot);
                    drawn++;
                }
                else
                {
                    option[i].DeathUpdate(deathcount, deathdrawn);
                    deathdrawn++;
                }
            }

            for (int i = 0; i < option.Count; i++)
            {
                // An option stays only while its death value is above 141. After RemoveAt, i steps
                // back so the element that slid into slot i is not skipped.
                if (!(option[i].death > 141))
                {
                    option.RemoveAt(i);
                    i--;
                }
            }

            // visible flips every 3 frames as deathtimer counts down: 2 gives 1 (shown) and 5
            // gives 2 (hidden). At 0 the ship stays shown.
            visible = Convert.ToBoolean((1 + (deathtimer / 3)) % 2);
            flashSwitch = (byte)((flashSwitch + 1) % 2);
        }

        /// <summary>
        /// weapon changes to type even when nothing is added. Drones of other types then run the
        /// death path from the next Update on. The method returns true only when a drone was added.
        /// </summary>
        public bool AddOption(int type)
        {
            weapon = type;
            regcount = 0;
            deathcount = 0;

            for (int i = 0; i < option.Count; i++)
            {
                if (option[i].weapon == weapon)
                {
                    regcount++;
                }
                else
                {
                    deathcount++;
                }
            }

            // A type may have at most five drones. Type 0 never adds one, though it still becomes
            // the current weapon.
            if ((regcount < 5)&&(type!=0))
            {
                // When the type already has drones, their t is reset so the group stays in step
                // with the one added below.
                if (regcount != 0)
                {
                    for (int i = 0; i < option.Count; i++)
                    {
                        if (option[i].weapon == weapon)
                        {
                            option[i].t=0;
                        }
                    }
                }
                option.Add(new Option(id, weapon));

                return true;
            }

            return false;
        }

        public void setActualXNotJustPublicX(double setX)
        {
            x = setX;
            X = (int)x;
        }

        //-------------------------------------------------------------------------------
        private bool demokeypress(string keypress)
        {
            // An unrecognised name keeps index 0 and so reads the up track.
            int index = 0;
            if (keypress == "up") { index = 0; }
            if (keypress == "down") { index = 1; }
            if (keypress == "left") { index = 2; }
            if (keypress == "right") { index = 3; }
            if (keypress == "shoot") { index = 4; }

            // The current duration is counted down in place, and the step advances when it reaches
            // 0. The list {3,2} gives false for three calls, true for the next three, then false
            // once it is used up. Counting down in place consumes the lists, so each Player plays
            // its track only once.
            if (demokeytime[currentDemo][index].Count > demostep[index])
            {
                if (demokeytime[currentDemo][index][demostep[index]] <= 0)
                {
                    demostep[index]++;
                }
                else
                {
                    demokeytime[currentDemo][index][demostep[index]]--;
                }


                // Even steps are released spans and odd steps are pressed spans. Every track
                // therefore starts released.
                if ((demostep[index] % 2) == 0) { return false; }
                else { return true; }
            }
            else
            {
                return false;
            }

        }


        //-------------------------------------------------------------------------------
        private void initdemo()
        {
            //--------Demo a few things---------------
            demostep.Add(0);
            // There is one step cursor per key, in the same index order as the keys in
            // demokeytime.
            demostep.Add(0);
            demostep.Add(0);
            demostep.Add(0);
            demostep.Add(0);
            //--------------------------------------------
            demokeytime.Add(new List<List<int>>());
            demokeytime.Add(new List<List<int>>());
            demokeytime.Add(new List<List<int>>());

            // Every demo gets five key lists, so any currentDemo from 0 to 2 can be indexed. The
            // literal lists below then replace them.
            for (int i = 0; i < demokeytime.Count; i++)
            {
                demokeytime[i].Add(new List<int>());
                demokeytime[i].Add(new List<int>());
                demokeytime[i].Add(new List<int>());
                demokeytime[i].Add(new List<int>());
                demokeytime[i].Add(new List<int>());
            }

            demokeytime[0][0] = new List<int>
{100,9,57,13,303,11,127,22,140,12,59,24,139,8,54,9,109,7,156,7,104,14,26,4,110,20,112,14,421,9,104,5,22,7,57,4,18,2,61,17,27,11,143,19,35,6,42,6,134,12,11,11,36,4,45,9,41,9};
            demokeytime[0][1] = new List<int>
{123,10,310,12,52,11,133,19,145,21,160,11,37,26,350,4,12,26,240,5,25,18,364,11,142,21,92,12,82,6,87,3,4,9,25,6,47,14,38,12,154,0,19,20,51,14,40,8};
            demokeytime[0][2] = new List<int>
{85,18,190,35,150,37,168,4,33,6,43,22,56,28,50,5,31,7,76,35,121,18,119,25,193,5,23,1,142,3,11,16,27,11,114,2,20,3,29,14,96,28,118,5,63,8,11,21,12,3,56,7,37,20,20,4,61,6,17,6,97,29,88,10,39,6,14,4,70,31,138,4,12,6};
            demokeytime[0][3] = new List<int>
{52,10,45,10,20,6,17,2,31,8,37,7,110,5,21,20,43,9,53,10,11,6,63,25,68,5,48,3,39,6,15,12,76,4,25,7,25,12,27,27,77,10,39,9,73,7,18,6,165,9,30,5,99,7,53,6,37,1,62,15,45,8,35,13,133,7,8,3,6,4,6,4,78,10,26,19,54,5,24,1,94,26,25,7,71,18,142,14,39,21,36,11,115,18,20,5,46,13,21,12,40,7};
            demokeytime[0][4] = new List<int>
{78,204,1,2922};

            demokeytime[1][0] = new List<int>
{83,11,51,17,66,8,128,19,24,15,75,8,26,18,128,12,105,24,15,9,47,10,247,35,80,4,104,10,18,10,151,14,39,14,102,12,84,23,192,26,88,9,35,4,31,3,83,26,30,8,63,11,24,4,94,10,14,11,32,8}; 

            demokeytime[1][1] = new List<int>
{111,23,59,11,229,46,94,11,121,11,10,3,35,19,81,17,146,7,11,3,4,3,3,15,120,26,77,6,12,4,157,16,26,8,63,9,74,10,119,6,79,17,11,13,6,9,138,13,76,10,33,1,25,4,7,8,85,13,53,6,71,21,35,10,62,18,23,12};

            demokeytime[1][2] = new List<int>
{79,17,94,19,4,11,16,7,162,12,130,27,70,8,45,10,10,2,39,15,38,18,312,20,24,13,96,4,36,4,156,4,10,11,24,7,40,27,54,6,39,1,32,13,22,8,12,14,54,5,52,5,16,6,45,22,43,11,25,5,106,16,32,12,5,5,6,11,98,4,41,3,27,22,8,6,20,11,8,7,9,15,45,6};

            demokeytime[1][3] = new List<int>
{41,10,76,37,106,6,43,6,151,3,9,4,33,13,50,6,12,4,8,6,39,20,98,19,75,16,178,4,22,5,10,7,42,11,29,10,18,5,117,9,21,4,149,3,11,15,62,7,5,3,7,6,25,11,31,13,30,8,52,6,77,1,28,3,33,18,40,16,73,17,23,12,24,11,28,7,66,16,12,1,23,7,41,18,19,6,135,36,25,11}; 

            demokeytime[1][4] = new List<int>
{86,2659};

            demokeytime[2][0] = new List<int>
{8,18,56,12,172,14,112,5,57,5,75,7,11,7,148,4,121,13,135,13,78,11,111,10,60,5,28,30,111,6,72,16,45,11,45,8,81,12,45,10,98,9,69,9,22,8,51,11,66,8,22,15,34,20,93,8,36,14,113,9,117,21,139,17,128,2,60,24,154,8};

            demokeytime[2][1] = new List<int>
{51,9,74,11,180,20,145,12,79,9,10,10,121,6,119,13,149,16,26,4,82,8,78,9,100,4,8,4,7,4,5,3,7,3,7,3,48,10,135,31,28,6,8,6,21,14,110,19,109,8,120,19,56,8,28,10,67,18,26,8,87,9,36,8,22,4,90,6,20,7,204,8,23,12,38,3,45,11,71,5,60,7,3,5,6,4,5,3,61,8};

            demokeytime[2][2] = new List<int>
{7,19,69,0,51,0,29,4,73,8,37,8,14,33,67,4,143,12,47,6,24,17,125,10,52,12,49,1,11,8,21,12,16,6,17,7,67,14,9,9,15,3,64,16,48,18,111,7,8,8,87,18,42,3,4,20,99,8,32,10,14,4,24,10,18,6,23,7,39,8,7,20,44,15,129,32,36,12,39,31,45,7,41,25,97,19,56,5,24,18,167,21,65,3,30,2,120,7,60,6,45,15};

            demokeytime[2][3] = new List<int>
{35,28,12,15,182,21,91,9,54,9,83,8,67,8,25,8,22,30,19,2,108,7,35,7,12,10,140,28,8,3,77,13,13,10,115,19,102,9,19,15,74,3,51,24,18,6,17,7,45,13,17,3,85,6,13,24,54,34,134,7,44,28,24,34,59,14,22,17,59,21,90,14,78,14,46,8,11,10,113,5,112,4,98,26,118,8};

            demokeytime[2][4] = new List<int>
{101,3170};
        }

    }
}
