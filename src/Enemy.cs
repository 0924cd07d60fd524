/*
 * Each Enemy holds one foe whose look, health, score and attack pattern depend on its type number.
 * The constructor sets the type's stats and turns the spawn centre into a top-left position.
 * Update is meant to run once per game frame: it advances an internal frame counter and drives
 * that type's script. A frame that fires sets shoot to a nonzero code and fills projdir,
 * projspeed, proX and proY for the caller to read; the next Update clears shoot again. Boss type 8
 * also owns and moves the BossNeck and BossTentacle lists, and CheckCollision gives types 4 and 7
 * a round hitbox.
 */
using System;
using System.Collections.Generic;

namespace Shmup
{
	class Enemy : Drawable
	{
		System.Random rand;
		public override int drawDepth
		{
			get
			{
				// Depth comes from 300 minus the sprite's centre y, so lower enemies get smaller
				// values; dead ones get 40 more. Example: y 100 and height 24 gives 188 alive and
				// 228 dead.
				if (lives <= 0) return (int)(300f - (y + height/2)) + 20*2;
				else
				{
					// Monster should prioritise drawing in front of the tiles.
					if (type == 6 || type == 9)
					{
						// Types 6 and 9 use a fixed depth of 1000 only while alive.
						return 1000;
					}
					else return (int)(300f - (y + height/2));
				}
			}
			set
			{
				// The getter never reads the stored value, so setting it does not change this
				// class's depth.
				base.drawDepth = value;
			}
		}
		public int lives = 12;
		public int type = 0;
		public int score = 0;
		public int X = 0;
		public int Y = 0;
		/// <summary>
		/// x and y are the exact top-left position, and xs and ys are the speed added each frame; X
		/// and Y are truncated copies refreshed at the end of Update.
		/// </summary>
		private double x = 0;
		private double y = 0;
		private double xs = 0;
		private double ys = 0;
		/// <summary>
		/// Spawn corner; types 0 and 1 test initX &gt; 120 to know which half they came from, and
		/// type 8 later reuses initY as its hover line.
		/// </summary>
		private int initX = 0;
		private int initY = 0;
		/// <summary>
		/// Grows by animspeed each frame and wraps at maxframe; frame is its integer part.
		/// </summary>
		private double realframe = 0;
		public int frame = 0;
		private double animspeed = 0;
		public int maxframe = 1;
		/// <summary>
		/// Drops by one each Update and is held at 3 while the death countdown runs.
		/// </summary>
		public int hit = 0;
		public int width = 10;
		public int height = 10;
		public bool delete = false;
		/// <summary>
		/// Counts down only once delete is set; while above zero, Update runs no behaviour or
		/// movement.
		/// </summary>
		public byte deathTimer = 5;
		public int Expl = 0;
		public int shoot = 0;
		private int timer = 0;
		public int altitude = 0;
		/// <summary>
		/// Used only by type 8: it trails behind lives so the gap between them picks the hurt
		/// frames.
		/// </summary>
		private int damagedif = 0;
		/// <summary>
		/// Type 4's starting angle for its rotating shots.
		/// </summary>
		private int misc1 = 0;
		//Assign these in the class, nothing else:
		public double projdir = 270;
		public double projspeed = 2;
		public int proX = 0; //x offset for bullet
		public int proY = 0; //y offset for bullet
		/// <summary>
		/// Per-type value: a random timing offset for most types, a heading in degrees for type 4,
		/// and the alive (0) or dying (1) phase for type 8.
		/// </summary>
		private int r = 0;
		//Misc info
		public bool boss = false;
		public int killer = 3; //0 - bullets, 1 - charge, 2 - 50/50, 3 - any
		public int powerup = -1;

		//Boss 8
		public List<BossNeck> neck = new List<BossNeck>();
		public List<BossTentacle> tentacles = new List<BossTentacle>();
		public int floorRise = 0;

		//Constructor
		public Enemy (int Type, int Xpos, int Ypos, int powerdrop)
		{
			// Each enemy gets its own generator seeded from Shmup.getNewRandomSeed.
			rand = new System.Random(Shmup.getNewRandomSeed());
			type = Type;
			powerup = powerdrop;
			if (type == 0) //Runner ship
			{
				width = 24;
				height = 24;
				lives = 18;
				score = 230;
				ys = 3;
				Expl = 0;
				r = rand.Next(15);
			}
			if (type == 1) //Mad Machine
			{
				width = 48;
				height = 32;
				lives = 92;
				score = 700;
				ys = 3;
				Expl = 1;
				r = rand.Next(40);
				maxframe = 3;
				animspeed = 0.2;
				//Projectile
				projspeed = 3;
				proY = 9;
			}
			if (type == 2) //parachute
			{
				width = 16;
				height = 16;
				lives = 10;
				score = 150;
				ys = 2;
				// A parachute spawned left of centre drifts right and one on the right drifts left;
				// with rand.Next(20) giving 0 to 19 the result spans -0.75 to 0.2, plus 0.5 on the left.
				xs = ((-1 + rand.Next(20) * 0.1) - 0.5 + System.Convert.ToInt16(Xpos < 120) * 1) * 0.5;
				Expl = 0;
				r = rand.Next(10);
				maxframe = 3;
				animspeed = 0;
				//Projectile
				projspeed = 0;
				proY = 0;
			}
			if (type == 3) //Boss 1
			{
				width = 128;
				height = 50;
				lives = 1600; //HP: 1600
				score = 10000;
				ys = 0.5;
				Expl = 0;
				r = rand.Next(10);
				maxframe = 1;
				animspeed = 0;
				//Projectile
				projspeed = 5;
				proY = 0;
				boss = true;
			}
			if (type == 4) //Laser Drone
			{
				width = 24;
				height = 24;
				lives = 26;
				score = 450;
				ys = 1;
				Expl = 1;
				r = 270;
				maxframe = 4;
				animspeed = 0.2;
				//Projectile
				projspeed = 3;
				proX = 12;
				proY = 12;
				misc1 = rand.Next(0,360);
			}
			if (type == 5) //Gun Drone
			{
				width = 24;
				height = 24;
				lives = 14;
				score = 270;
				ys = 1.5;
				Expl = 1;
				r = rand.Next(200);
				maxframe = 1;
				animspeed = 0;
				//Projectile
				projspeed = 4;
				proX = 3;
				proY = 22;
			}
			if (type == 6) //Boss 2
			{
				width = 120;
				height = 43;
				lives = 2000;
				score = 12000;
				ys = 0.5;
				Expl = 0;
				r = rand.Next(10);
				maxframe = 1;
				animspeed = 0;
				//Projectile
				projspeed = 6;
				proY = 28;
				boss = true;
			}
			if (type == 7) //Boss 3
			{
				width = 76;
				height = 76;
				lives = 2400; //HP: 2400
				score = 18000;
				ys = 0.5;
				Expl = 0;
				r = rand.Next(10);
				maxframe = 3;
				animspeed = 0;
				//Projectile
				projspeed = 6;
				proY = 77;
				// Boss 3 spawns 40 pixels above the requested point.
				Ypos -= 40;
				boss = true;
			}
			if (type == 8) //Boss 4
			{
				width = 76;
				height = 50;
				lives = 2400; //HP: 2400
				// Starts equal to lives so no hurt frame shows at spawn.
				damagedif = lives;
				score = 20000;
				ys = 0; //Set to zero as not to upset the kill despawn timer.
				Expl = 0;
				r = 0;
				maxframe = 12;
				frame = 0;
				animspeed = 0;
				//Projectile
				projspeed = 6;
				boss = true;
				altitude = -5;
				floorRise = 40;

				for (byte ib = 0; ib < 10; ib++)
				{ //Neck renderers
					neck.Add(new BossNeck(42, 34, -5, ib));
				}
				for (byte ib = 0; ib < 4; ib++)
				{ //Tentacle segments initialization
					// Anchor x for each tentacle: 7 plus about 67.67 per index, minus a sine bend;
					// indices 0 to 3 give roughly 7, 54, 163 and 210. Update recomputes the same
					// formula.
					tentacles.Add(new BossTentacle((int)(7 + ib * 67.66667 - Math.Sin(((1.0f/3) * ib) * 2 * Math.PI) * 23.86 + 0.5), 73, 11, 0, ib));
				}
			}
			if (type == 9) //Boss 5, minion
			{
				width = 23;
				height = 11;
				lives = 620;
				score = 0;
				ys = 0.5;
				Expl = 1;
				r = rand.Next(10);
				maxframe = 1;
				animspeed = 0;
				projspeed = 3.5;
				proY = 6;
				proX = 10;
				boss = false;
			}
			//Make the game know its X and Y positions
			x = Xpos - width / 2;
			y = Ypos - height / 2;
			X = (int)x;
			Y = (int)y;
			//Initialize variables
			initX = X;
			initY = Y;
		}
		//Update gets called every game frame
		public void Update (int PlayerX,int PlayerY)
		{
			if (hit > 0) hit -= 1;
			//Exploding crap:
			if (delete == true && deathTimer > 0)
			{
				deathTimer -= 1;
				hit = 3;
				shoot = 0;
			}
			else
			{
				//Animate:
				realframe = (realframe + animspeed) % maxframe;
				frame = (int)realframe;
				//Shoot!
				shoot = 0;
				timer += 1;
				if (type == 0) // Runner
				{
					// Braking runs from frame 11 to 39, so ys falls from 3 to about 0.68.
					if (timer > 10 && timer < 40)ys *= 0.95;
					// Two shots, at 5+r and 30+r, from points 7 pixels left and right of centre.
					// They are aimed only if the player is more than 20 pixels lower; otherwise
					// projdir keeps its last value, 270 at first.
					if (timer == 5 + r)
					{
						proX = width/2 - 7;
						proY = width - 2;
						projspeed = 4;
						if (y + 20 < PlayerY)projdir = GetDirections((x + proX), (y + proY), PlayerX, PlayerY);
						shoot = 4;
					}
					if (timer == 30 + r)
					{
						proX = width/2 + 7;
						proY = width - 2;
						projspeed = 4;
						if (y + 20 < PlayerY)projdir = GetDirections((x + proX), (y + proY), PlayerX, PlayerY);
						shoot = 4;
					}

					// For 39 frames the runner turns back toward the middle (left if it began
					// right of 120) and speeds up downward. Level 2 turns more gently.
					if (timer > 80+r && timer < 120+r)
					{
						if (Shmup.level == 2)
						{
							if (initX > 120) xs -= 0.08;
							else xs += 0.08;
						}
						else
						{
							if (initX > 120) xs -= 0.11;
							else xs += 0.11;
						}
						ys += 0.1;
					}

					// On level 2, a push plus damping keeps the centre between about 40 and 200.
					if (Shmup.level == 2)
					{
						if (x + width/2 < 40)xs += 0.2;
						if (x + width/2 < 60)xs *= 0.95;
						if (x + width/2 > 200)xs -= 0.2;
						if (x + width/2 > 180)xs *= 0.95;
					}
				}
				if (type == 1) // Mad Machine
				{
					if (timer > 10 + r)
					{
						if (Shmup.level == 2 && timer >= 620)ys *= 0.98;
						else ys *= 0.9;
					}

					// Every 120 frames the left gun fires three shots at r, r+5 and r+10 (aim -10,
					// 0, +10); 60 frames later the right gun fires the mirrored set.
					if ((timer % 120 == r) && timer > 50 + r)
					{
						proX = 4;
						projdir = GetDirections((x + proX), (y + proY), PlayerX, PlayerY) - 10;
						shoot = 5;
					}
					if ((timer % 120 == (r + 5)) && timer > 50 + r)
					{
						proX = 4;
						projdir = GetDirections((x + proX), (y + proY), PlayerX, PlayerY);
						shoot = 5;
					}
					if ((timer % 120 == (r + 10)) && timer > 50 + r)
					{
						proX = 4;
						projdir = GetDirections((x + proX), (y + proY), PlayerX, PlayerY) + 10;
						shoot = 5;
					}

					if (((timer + 60) % 120 == r) && timer > 50 + r)
					{
						proX = 40;
						projdir = GetDirections((x + proX), (y + proY), PlayerX, PlayerY) + 10;
						shoot = 5;
					}
					if (((timer + 60) % 120 == (r + 5)) && timer > 50 + r)
					{
						proX = 40;
						projdir = GetDirections((x + proX), (y + proY), PlayerX, PlayerY);
						shoot = 5;
					}
					if (((timer + 60) % 120 == (r + 10)) && timer > 50 + r)
					{
						proX = 40;
						projdir = GetDirections((x + proX), (y + proY), PlayerX, PlayerY) - 10;
						shoot = 5;
					}

					// After 600 frames it stops firing, falls faster and drifts out toward the
					// side it came from. It is removed once x leaves the range from -width to 240.
					if (timer > 600)
					{
						shoot = 0;
						ys += 0.07;
						if (Shmup.level == 2)
						{
							if (timer > 630) {
								if (initX > 120) xs += 0.02;
								else xs -= 0.02;
							}
							ys += 0.02;
						}
						else
						{
							if (initX > 120) xs += 0.03;
							else xs -= 0.03;
						}
						if (x < 0-width || x > 240) delete = true;
					}

					if (Shmup.level == 2)
					{
						if (x + width/2 < 40)xs += 0.2;
						if (x + width/2 < 60)xs *= 0.95;
						if (x + width/2 > 200)xs -= 0.2;
						if (x + width/2 > 180)xs *= 0.95;
					}
				}
				if (type == 2) // Parachute
				{
					// Frame 1 is the upright pose; frames 2 and 0 show it leaning while it steers
					// toward the player's X.
					frame = 1;
					if (y > 20)
					{
						ys += 0.015;
						if (X < PlayerX - 30 && xs < 2.5)
						{
							xs += 0.1;
							frame = 2;
						}
						if (X > PlayerX + 30 && xs > -2.5)
						{
							xs -= 0.1;
							frame = 0;
						}
						if (X > PlayerX-30 && X < PlayerX+30)
						{
							ys += 0.05;
							xs *= 0.98;
						}
						if (Shmup.level == 2)
						{
							if (x + width/2 < 25)xs += 0.2;
							if (x + width/2 < 45) { xs *= 0.95; xs += 0.1; }
							if (x + width/2 > 215)xs -= 0.2;
							if (x + width/2 > 195)xs *= 0.95;
							if (x + width/2 > 195)xs -= 0.1;
						}
						
					}
				}
				if (type == 3 && lives > 0)
				{
					// Lives are reset each frame during the entry, so damage taken then is lost.
					// At frame 219 the boss starts sliding left at 1 pixel per frame.
					if (timer < 220)
					{
						lives = 1600;
						if (timer == 219) xs = -1;
					}
					else
					{
						ys = 0;
						// Bounces between 0 and 112, which is 240 minus its 128 width.
						if (x < 0) xs = -xs;
						if (x > 112) xs = -xs;
						// Within each 500-frame cycle, the left gun at 38 fires straight down six
						// times, then the right gun at 89 does the same one frame later each time.
						if ((timer % 500 == 1) || (timer % 500 == 5) || (timer % 500 == 9) || (timer % 500 == 20) || (timer % 500 == 30) || (timer % 500 == 40))
						{
							projspeed = 6;
							projdir = 270;
							proX = 38;
							proY = 39;
							shoot = 6;
						}
						if ((timer % 500 == 2) || (timer % 500 == 6) || (timer % 500 == 10) || (timer % 500 == 25) || (timer % 500 == 35) || (timer % 500 == 45))
						{
							projspeed = 6;
							projdir = 270;
							proX = 89;
							proY = 39;
							shoot = 6;
						}
						// Later in the cycle, three-shot fans aimed at the player (-15, 0, +15),
						// first from the left point 19 and then from the right point 109.
						if ((timer % 500 == 200) || (timer % 500 == 270) || (timer % 500 == 340))
						{
							projspeed = 4;
							proX = 19;
							proY = 20;
							projdir = GetDirections((x + proX), (y + proY), PlayerX, PlayerY) - 15;
							shoot = 5;
						}
						if ((timer % 500 == 202) || (timer % 500 == 272) || (timer % 500 == 342))
						{
							projspeed = 4;
							proX = 19;
							proY = 20;
							projdir = GetDirections((x + proX), (y + proY), PlayerX, PlayerY);
							shoot = 5;
						}
						if ((timer % 500 == 204) || (timer % 500 == 274) || (timer % 500 == 344))
						{
							projspeed = 4;
							proX = 19;
							proY = 20;
							projdir = GetDirections((x + proX), (y + proY), PlayerX, PlayerY) + 15;
							shoot = 5;
						}

						if ((timer % 500 == 235) || (timer % 500 == 305) || (timer % 500 == 375))
						{
							projspeed = 4;
							proX = 109;
							proY = 20;
							projdir = GetDirections((x + proX), (y + proY), PlayerX, PlayerY) - 15;
							shoot = 5;
						}
						if ((timer % 500 == 237) || (timer % 500 == 307) || (timer % 500 == 377))
						{
							projspeed = 4;
							proX = 109;
							proY = 20;
							projdir = GetDirections((x + proX), (y + proY), PlayerX, PlayerY);
							shoot = 5;
						}
						if ((timer % 500 == 239) || (timer % 500 == 309) || (timer % 500 == 379))
						{
							projspeed = 4;
							proX = 109;
							proY = 20;
							projdir = GetDirections((x + proX), (y + proY), PlayerX, PlayerY) + 15;
							shoot = 5;
						}
					}
				}
				if (type == 4) //Drone Mk.I
				{
					if ((timer % 32 == 1) && (timer > 50))
					{
						// The angle moves 8 degrees per frame, so shots 32 frames apart differ by
						// 256 degrees. Example: misc1 0 gives 264 at frame 33 and 160 at frame 65.
						projdir = (misc1 + (timer * 8)) % 360;
						shoot = 5;
					}
					// From frame 361 the heading is reset to 270 (straight down) every frame. The
					// aim taken when timer % 80 == 10 then lasts only that one frame.
					if (timer > 360)r = 270;
					if (timer % 80 == 10)
					{
						r = (int)GetDirections(x,y,PlayerX,PlayerY);
					}
					// Angles are in degrees with 0 to the right and 90 up on screen, since y grows
					// downward. Heading 270 gives xs 0 and ys 1.2, plus a 0.2 downward drift.
					xs = Math.Cos(((-r) / 180.0f * Math.PI)) * 1.2;
					ys = Math.Sin(((-r) / 180.0f * Math.PI)) * 1.2 + 0.2;
					// The first 10 frames of each 80-frame cycle are a standstill.
					if (timer % 80 < 10)
					{
						xs = 0;
						ys = 0;
					}
				}
				if (type == 5) //Drone Mk.II
				{
					// The side-to-side speed swings between -1 and 1, and its phase depends on
					// where the drone spawned.
					xs = (Math.Sin(initX * 0.005 + timer * 0.05) * 1.0);
					if ((timer + r)%200 == 0)
					{
						proX = 3;
						shoot = 6;
					}
					if ((timer + r)%200 == 100)
					{
						proX = 20;
						shoot = 6;
					}
				}
				if (type == 6 && lives > 0) //Boss 2
				{
					// Entry: lives are reset and x is pinned at 60, which centres the 120-wide
					// boss on 240.
					if (timer < 190) {
						lives = 2000;
						x = 60;
					}
					else
					{
						ys = 0;
						// The straight-down guns fire only while the player is horizontally under
						// the boss.
						if (PlayerX > x && PlayerX < x + width)
						{
							if (timer % 50 == 2)
							{
								proX = 33;
								projspeed = 4;
								projdir = 270;
								shoot = 4;
							}
							if (timer % 50 == 27)
							{
								proX = 86;
								projspeed = 4;
								projdir = 270;
								shoot = 4;
							}
						}
						// In a 156-frame cycle each side gun sprays random angles three times and
						// fires one roughly aimed shot (±4).
						if ((timer % 156 == 0) || (timer % 156 == 39) || (timer % 156 == 78))
						{
							proX = 7;
							projspeed = 3;
							projdir = 240 + rand.Next(90);
							shoot = 5;
						}
						if (timer % 156 == 117)
						{
							proX = 7;
							projspeed = 3;
							projdir = GetDirections((x + proX), (y + proY), PlayerX, PlayerY) - 4 + rand.Next(8);
							shoot = 5;
						}
						if ((timer % 156 == 5) || (timer % 156 == 83) || (timer % 156 == 122))
						{
							proX = 112;
							projspeed = 3;
							projdir = 300 - rand.Next(90);
							shoot = 5;
						}
						if (timer % 156 == 44)
						{
							proX = 112;
							projspeed = 3;
							projdir = GetDirections((x + proX), (y + proY), PlayerX, PlayerY) - 4 + rand.Next(8);
							shoot = 5;
						}
					}
				}
				if (type == 7 && lives > 0) //Boss 3
				{
					// Entry: x 82 centres the 76-wide boss, and lives are reset each frame.
					if (timer < 201)
					{
						lives = 2400;
						x = 82;
					}
					else
					{
						ys = 0;
						//mosquito
						if ((timer % 33 == 0) && ((timer-200) % 800 < 360) && ((timer - 200) % 800 > 30))
						{
							proX = 38;
							projspeed = 3;
							projdir = GetDirections((x + proX), (y + proY), PlayerX, PlayerY) - 8 + rand.Next(16);
							shoot = 5;
						}
						//fractal vomit
						if ((timer % 9 == 0) && ((timer - 200) % 800 > 440))
						{
							proX = 38;
							projspeed = 1.6;
							projdir = 210 + (timer * 3) % 120;
							shoot = 5;
						}
					}
					// The sprite worsens below 1200 and 600 lives.
					if (lives > 1200)realframe = 0;
					else if (lives > 600)realframe = 1;
					else realframe = 2;
				}
				if (type == 8) // Boss 4
				{
					if (r == 0)
					{
						if (timer < 201)
						{
							if (timer < 60)frame = 0;
							else if (timer < 70)frame = 1;
							else if (timer < 100)
							{
								frame = 3;
								realframe = 3;
							}
							// floorRise loses 1 on even frames, from 40 to 0 by frame 80.
							if (timer < 100 && timer % 2 == 0 && floorRise > 0)floorRise -= 1;
							lives = 2400; // 1337 + 1063
							damagedif = lives;
							//Fun "cinematic" as he comes up
							if (timer < 100)
							{
								x = 82;
								ys = -0.2;
								// Altitude climbs from -5 to 19 by frame 99.
								altitude = -5 + timer/4;
							}
							else
							{
								if (timer == 102) Shmup.PlaySound(Shmup.sfxBossRoar);
								if (timer > 170) frame = 3;
								else frame = 6;
								ys = 0;
								initY = 6;
								// The hover wave has a period of about 200 frames and an amplitude
								// of 14 around initY 6.
								y = initY + Math.Sin((timer-100)*0.0314159f)*14;
							}
						}
						else
						{
							// One full attack cycle lasts 1457 frames. The laser phase covers m
							// 1257 to 1456, so its s runs from 0 to 199.
							int m = (timer - 200) % 1457;

							ys = 0;

							if (m >= 1257 && m <= 1457)
							{
								int s = m - 1257;

								frame = 6;
								if (s == 0) Shmup.PlaySound(Shmup.sfxLaserCharge);

								if (s == 95)
								{
									tentacles[1].Attack();
									tentacles[2].Attack();
								}
								if (s > 120)
								{
									if (s == 121)Shmup.PlaySound(Shmup.sfxLaser);
									frame = 6;
									// In frames 122 to 191 a speed-18 beam fires down every frame,
									// and frame 8 shows for 6 of every 7 frames.
									if ((s - 121)%7 < 6)frame = 8;
									if (s < 192)
									{
										proX = 38;
										proY = 40;
										projdir = 270;
										projspeed = 18;
										shoot = 7;
									}
								}
								else
								{
									// Bobs by ±6 before the beam starts.
									y = initY + Math.Sin(s*0.03) * 6;
								}
							}
							else
							{
								// Outside the laser phase the boss sways ±14 around x 82, with a
								// period of about 628 frames.
								x = 82 + Math.Cos((m + 157)*0.01) * 14;
								y = initY;
							}

							if (m == 250 || m == 800) tentacles[0].Attack();
							if (m == 480 || m == 1000) tentacles[3].Attack();




							// l marks 15-frame windows for shot type 8, and mb marks 45-frame
							// windows of spray shots.
							bool l = (m >= 80 && m < 95) || (m >= 170 && m < 185) || (m >= 610 && m < 625) || (m >= 720 && m < 735) || (m >= 1215 && m < 1230);
							bool mb = (m >= 400 && m < 445) || (m >= 920 && m < 965) || (m >= 1150 && m < 1195);
							// While the player is below the boss, the head turns toward them
							// (frames 2, 3, 4) unless more than 2 damage is waiting to show. The
							// side margin widens with the player's depth.
							if (PlayerY > (y + height - 4) && (damagedif - 3 < lives || l))
							{
								if (PlayerX < (x - ((PlayerY/3) - y)))realframe = 2;
								else if (PlayerX > (x + width + ((PlayerY/3) - y)))realframe = 4;
								else realframe = 3;
							}
							if (l || mb)
							{
								// The firing variants of the head frames are 5, 6 and 7, and the
								// shot origin and angle shift by 6 pixels and 17 degrees toward
								// the side the head faces.
								if (realframe >= 2 && realframe <= 4)realframe += 3;
								if (l)
								{
									if (m == 84 || m == 174 || m == 614 || m == 724 || m == 1219 || m == 559 || m == 904)
									{
										shoot = 8;
										projdir = 270;
										projspeed = 1.7;
									}
								}
								if (mb)
								{
									if (m % 6 == 0)
									{
										// The spray angle is 220 + (m*13) % 100, so it stays
										// within 220 to 319.
										projdir =  220 + (m * 13) % 100;
										projspeed = 2.3;
										shoot = 9;
										Shmup.PlaySound(Shmup.sfxShot9);
									}
								}
								proX = 38;
								proY = 40;
								if (realframe == 5)
								{
									proX -= 6;
									projdir -= 17;
								}
								else if (realframe == 7)
								{
									proX += 6;
									projdir += 17;
								}
							}
							// Outside the laser phase, a recovering tentacle below 35 health shows
							// the hurt head. It plays the hurt sound when that tentacle's health
							// is exactly 7.
							if (m < 1257 || m > 1457)
							{
								for (int n = 0; n < tentacles.Count; n++)
								{
									if (tentacles[n].recovery && tentacles[n].health < 35)
									{
										if (tentacles[n].health == 7) Shmup.PlaySound(Shmup.sfxBossHurt);
										if (!l)realframe = 9;
									}
								}
							}
							// damagedif falls by 1 on 2 of every 5 frames and sometimes jumps
							// halfway to lives. It is capped 20 above lives. Example: a 30-damage
							// hit gives a gap of 20, which shows frame 10 until the gap drops to
							// 12.
							if (damagedif - lives > 0)
							{
								if (timer % 5 < 2)damagedif -= 1;
								if (rand.Next(1000) > 970)damagedif = (damagedif + lives)/2;
								if (damagedif - lives > 20)damagedif = lives + 20;
								if (((timer % 12 == 0) || ((damagedif - lives) < 8)) && !l)
								{
									if (damagedif - lives > 12)realframe = 10;
									else if (damagedif - lives > 4)realframe = 9;
								}
							}
						}
					}
					// Runs once: it switches to the dying phase, restarts timer and pushes every
					// tentacle into recovery.
					if (lives <= 0 && r == 0)
					{
						lives = 0;
						r = 1;
						timer = 0;
						for (int n = 0; n < 4; n++)
						{
							tentacles[n].health = -200;
							tentacles[n].recovery = true;
						}
					}
					if (r == 1)
					{
						if (timer == 3) Shmup.PlaySound(Shmup.sfxBossDefeat);
						if (timer < 60)
						{
							// For 60 frames the boss slides 1 pixel per frame to x 82 and creeps
							// toward initY - 3, with lives pinned.
							if (x > 120 - width/2)x -= 1;
							if (x < 120 - width/2)x += 1;
							if (y > initY - 3 && timer % 5 == 0)y -= 1;
							if (y < initY - 3 && timer % 5 == 0)y += 1;
							lives = -5;
							frame = 10;
							realframe = 10;
						}
						if (timer == 10) { tentacles[0].Collapse(); tentacles[1].Collapse(); tentacles[2].Collapse(); tentacles[3].Collapse(); }
						// From frame 150 it falls with gravity 0.06 to initY + 40, then rebounds
						// at a quarter of its speed until that speed drops below 0.06.
						if (timer >= 150 && timer < 290)
						{
							if (y + ys < initY + 40)ys += 0.06;
							else
							{
								if (ys > 1)Shmup.PlaySound(Shmup.sfxThud);
								y = initY +40 + ys * 0.25;
								ys = -Math.Abs(ys * 0.25);
								if (Math.Abs(ys)<0.06)
								{
									ys = 0;
								}
								frame = 11;
								realframe = 11;
							}
							// Maps the 0 to 40 pixel drop onto altitude 19 down to 0; a 20-pixel
							// drop gives 19 - 10 = 9.
							altitude = 19 - (int)((y - initY)/40 * 19 + 0.5);
							lives = -5;
						}
						if (timer == 350) lives = -240;
					}
				}
				if (type == 9 && lives > 0)
				{
					if (timer < 201) lives = 620;
					else
					{
						ys = 0;
						// Fires only when x exactly equals one of four columns. Each column has
						// its own phase in the 80-frame cycle; the left two fire at 285 and the
						// right two at 255.
						if (timer % 80 == 0 && x == 8)
						{
							projdir = 285;
							projspeed = 3.5;
							shoot = 6;
						}
						if (timer % 80 == 20 && x == 55)
						{
							projdir = 285;
							projspeed = 3.5;
							shoot = 6;
						}
						if (timer % 80 == 60 && x == 164)
						{
							projdir = 255;
							projspeed = 3.5;
							shoot = 6;
						}
						if (timer % 80 == 40 && x == 211)
						{
							projdir = 255;
							projspeed = 3.5;
							shoot = 6;
						}
					}
				}
				// Leaving the bottom removes the enemy without any death countdown.
				if (y > 300)
				{
					delete = true;
					deathTimer = 0;
				}
				// Dead bosses other than type 8 stand still, and lives keeps falling by one each
				// frame.
				if (boss && lives <= 0 && type != 8)
				{
					xs = 0;
					ys = 0;
					lives -= 1;
				} //Fall
				x += xs;
				y += ys;
				X = (int)x;
				Y = (int)y;
				// Neck segments follow a point 25 pixels right of x. Tentacles reuse the
				// constructor's fixed anchors.
				for (int n = 0; n < neck.Count; n++) neck[n].Update(x + 38 - 13, y, altitude);
				for (int n = 0; n < tentacles.Count; n++) tentacles[n].Update((int)(7 + n * 67.66667 - Math.Sin(((1.0f/3) * n) * 2 * Math.PI) * 23.86 + 0.5), 73, 90f);
			}
		}
		/// <summary>
		/// Returns degrees with 0 to the right and 90 up; the target y is shifted 3 pixels down.
		/// Example: a target 10 right and 10 below gives about -52.4, and the same target on the
		/// left gives 232.4.
		/// </summary>
		double GetDirections(double yourX, double yourY, int targetX, int targetY)
		{
			if (targetX > yourX) return -Math.Asin((targetY - yourY + 3) / Math.Sqrt(Math.Pow(targetX - yourX, 2) + Math.Pow(targetY - yourY + 3, 2))) / Math.PI * 180;
			else return 180 + Math.Asin((targetY - yourY + 3) / Math.Sqrt(Math.Pow(targetX - yourX, 2) + Math.Pow(targetY - yourY + 3, 2))) / Math.PI * 180;
		}
		/// <summary>
		/// Widths match the ones the constructor sets for each type; any other type gets a fallback
		/// value.
		/// </summary>
		public static int GetWidth(int Type)
		{
			if (Type == 0) return 24;
			else if (Type == 1) return 48;
			else if (Type == 2) return 16;
			else if (Type == 3) return 128;
			else if (Type == 4) return 24;
			else if (Type == 5) return 24;
			else if (Type == 6) return 120;
			else if (Type == 7) return 76;
			else if (Type == 8) return 76;
			else if (Type == 9) return 23;
			else return 1337;
		}
		/// <summary>
		/// Plain straight-line distance between two points.
		/// </summary>
		double GetDistance(int X1, int Y1, int X2, int Y2)
		{
			return Math.Sqrt(Math.Pow(Math.Abs(X1-X2),2)+Math.Pow(Math.Abs(Y1-Y2),2));
		}
		/// <summary>
		/// Checks if an enemy is within a rectangle.
		/// </summary>
		/// <param name="checkX">Check x.</param>
		/// <param name="checkY">Check y.</param>
		/// <param name="checkWidth">Check width.</param>
		/// <param name="checkHeight">Check height.</param>
		public bool CheckCollision(int checkX, int checkY, int checkWidth, int checkHeight)
		{
			//Check if in square
			if ((checkX + checkWidth) > X && checkX < (X + width) && (checkY + checkHeight) > Y && checkY < (Y + height))
			{
				// Types 4 and 7 have a circle of radius width/2 inside their box. After the box
				// test, a hit also needs one of the rectangle's corners inside that circle, or the
				// rectangle spanning the circle centre's x or y.
				if (type == 4 || type == 7)
				{
					//Check if in circle
					int cirX = X + width/2;
					int cirY = Y + height/2;
					int rad  = width/2;
					if (GetDistance(cirX, cirY, checkX, checkY) <= rad)return true;
					if (GetDistance(cirX, cirY, checkX+checkWidth, checkY) <= rad)return true;
					if (GetDistance(cirX, cirY, checkX, checkY+checkHeight) <= rad)return true;
					if (GetDistance(cirX, cirY, checkX+checkWidth, checkY+checkHeight) <= rad)return true;
					if (checkX+checkWidth > cirX && checkX < cirX)return true;
					if (checkY+checkHeight > cirY && checkY < cirY)return true;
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
