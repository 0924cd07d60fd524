using System;

namespace Shmup
{
	//This class is for the explosions last seen when an enemy is about to die.
	class Explosion
	{
		public int width;
		public int frame = 0;
		double realframe = 0;
		int maxframe = 0;
		public int type = 0;
		public int X = 0;
		public int Y = 0;
		double animspeed = 0;
		//Auto explosions only:
		public bool delete = false;
		public int flip = 0;
		public int scale = 1;
		/// <summary>
		/// A time-seeded Random, so explosions made in the same tick can share a flip.
		/// </summary>
		Random rand = new Random();
		//0: Normal (12 FPS)
		//1: Big (12 FPS)
		//2: Dying Bullet (20 FPS)
		//Make explosion
		public Explosion(int Type, int x, int y, int Scale)
		{
			type = Type;
			X = x;
			Y = y;
			scale = Scale;
			flip = rand.Next(3);
			if (type == 0)//Normal
			{
				animspeed = 0.3;
				maxframe = 8;
				width = 24;
			}
			if (type == 1) //Big
			{
				animspeed = 0.3;
				maxframe = 8;
				width = 32;
			}
			if (type == 2) //Dying Bullet
			{
				animspeed = 0.2;
				maxframe = 4;
				width = 10;
			}
			// Scale multiplies the sprite, so the offset keeps the explosion centred on the given
			// point.
			X -= width*scale/2;
			Y -= width*scale/2;
		}
		public void Update()
		{
			realframe += animspeed;
			frame = (int)realframe;
			// The last frame is held one extra update before deletion because this tests strictly
			// greater.
			if (realframe > maxframe)delete = true;
		}
	}
}
