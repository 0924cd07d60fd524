/*
 * Background decoration with a seeded-random sprite index 0–3 and X 0–239, starting at y -16.
 */
#undef JP_RELEASE
using System;
using SdlDotNet;

namespace Shmup {
	class BGmisc {
		public int X;
		public double y;
		public int image;
		System.Random rand;
		public bool delete = false;
		public BGmisc(int seed){
			rand = new System.Random(seed);
			image = rand.Next(4);
			X = rand.Next(0,240);
			y = -16;
		}
	}
}
