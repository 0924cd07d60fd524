/*
 * Positions one neck segment a segment/10 fraction of the way along a line from fixed (107, 62) to
 * (bossX, bossY + 30).
 */
#undef JP_RELEASE
using SdlDotNet;

namespace Shmup {
	class BossNeck {
		double x = 107;
		double y = 54;
		public int X = 107;
		public int Y = 54;
		public int altitude = -10;
		
		byte segment = 0;
		int totalSegments = 10;
		
		
		public BossNeck(double bossX, double bossY, int bossAlt, byte Segment){
			x = bossX;
			y = bossY;
			
			segment = Segment;
		}
		
		public void Update(double bossX, double bossY, int bossAltitude){
			// Altitude interpolates from -10 in the same way; boss altitude 30 at segment 5 gives
			// -10 + 20 = 10.
			altitude = -10 + (int)((float)(bossAltitude + 10) / totalSegments * segment);
			x = (bossX - 107) / totalSegments * segment + 107;
			y = (bossY - 52 + 20) / totalSegments * segment + 52 + 10;
			
			X = (int)x;
			Y = (int)y;
		}
		
	}
}
