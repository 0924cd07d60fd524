/*
 * Animates one boss tentacle as a chain of segments built recursively, each child 28 pixels above
 * its parent. The caller updates the root each tick. Each segment places itself off its parent's
 * joint and steers its angle toward a target chosen by id, intro progress, attack timer, recovery
 * or collapse. It then updates its child and sums the projectile damage back up. Only segment 0
 * spends health, and Attack, ParryBeam and Collapse set timers and flags on every segment.
 */
#undef JP_RELEASE
using System;
using System.Collections.Generic;
using SdlDotNet;

namespace Shmup {
	class BossTentacle {
		const int TENTACLE_MAX_HEALTH = 1200;
		const int SPRAWL_TIME = 55;
		
		BossTentacle subsegment = null;
		public BossTentacle parentSegment = null;
		
		System.Random rand;
		
		double x = 0;
		double y = 0;
		public int X = 0;
		public int Y = 0;
		/// <summary>
		/// Degrees; positions use sin(-direction), so 90 points toward smaller y.
		/// </summary>
		float direction = 90;
		float rotspeed = 0;
		int timer = 0;
		int segment = 0;
		int totalSegments = 0;
		public int frame = 0;
		public int anim = 0;
		public int altitude = 0;
		
		bool theLast = false;
		
		int damage = 0;
		public int health = TENTACLE_MAX_HEALTH;
		public bool recovery = false;

		byte id = 0;
		
		public bool visibleAndLethal = false;
		
		bool dead = false;
		
		/// <summary>
		/// Counts down while attacking; after Collapse it counts up to drive the death animation.
		/// </summary>
		int attackTime = 0;
		public float targetDirection = 0;
		
		public int initSequenceTimer = 0;
		public int obscureTimer = 0;
		
		public BossTentacle(double startX, double startY, int segments, int thisSegment, byte ID){
			x = startX;
			y = startY;
			
			id = ID;
			segment = thisSegment;
			// Equal on every segment of a chain, since each child gets thisSegment + 1 and
			// segments - 1.
			totalSegments = thisSegment + segments;
			
			rand = new System.Random(Shmup.getNewRandomSeed());

			if (id == 3)
			{
				health = 1104;
			}
			
			if (segments > 1){
				// The whole chain is built here; segments counts the links from this one to the
				// tip.
				subsegment = new BossTentacle(x, y - 28, segments - 1, segment + 1, id);
				subsegment.parentSegment = this;
			} else {
				theLast = true;
			}
			
			X = (int)x;
			Y = (int)y;
		}
		
		/// <summary>
		/// Returns the damage taken this tick by this segment and all segments beyond it.
		/// </summary>
		public int Update(double parentX, double parentY, float parentDir){
			
			if (segment != 0) {
				
				float tempParentDirection = parentDir;
				
				// Lifts the smaller angle by 360 so the blend below turns the short way; direction
				// 350 with parent 10 makes the parent 370.
				if (direction - parentDir > 180){
					tempParentDirection += 360;
				}

				if (parentDir - direction > 180){
					direction += 360;
				}
				
				// Attacking or recovering segments close 40% of the gap to their parent's angle
				// each tick; ids 1 and 2 fade this pull over the last 45 attack ticks.
				if ((recovery || attackTime > 0) && !dead) { 
					if (attackTime < 45 && !recovery && (id == 1 || id == 2))
					{
						direction += (tempParentDirection - direction) * 0.4f * (attackTime / 45f);
					}
					else
					{
						direction += (tempParentDirection - direction) * 0.4f;
					}
				}
			}
			
			if (!dead){
				if (id == 1 || id == 2) {
					if (attackTime > 0) {
						attackTime--;
					}
				}
				
				if (recovery){ //Tentacle recovery animation:  think sleeping fish.
					targetDirection = 90 + (float)(Math.Sin((-timer + id * 180 + segment * 8) * 0.075) * 15);
					TargetRotation();
				} else {
					
					// Segments reveal from the tip down: with 10 segments, segment 9 shows at once
					// and segment 0 only after the timer passes 171.
					if (initSequenceTimer > 190f / totalSegments * (totalSegments - (segment + 1)))
					{
						//Make visible and lethal
						visibleAndLethal = true;

						if (obscureTimer > 0){
							obscureTimer--;
						}
						
						//Wave motion, different pattern for each tentacle
						if (id == 1) {
							if (attackTime == 0) {
								//Waves that rise and fall + some variation
								float a = (float)(Math.Sin(timer * 0.015) * 0.075);
								float b = (float)(Math.Sin(timer * 0.01 + 1.2) * 0.4);
								targetDirection = (float) (-Math.Sin((segment * (0.6 + a) + b + 7.2) * 0.72) * (100 - a * 50) * 1.2) + 44;
							} 
							else
							{
								float a = (float)(Math.Sin(attackTime * 0.05) * 0.09);
								float b = (float)(Math.Sin(attackTime * 0.03 + 1.2) * 0.45);
								targetDirection = (float) (-Math.Sin((segment * (0.6 + a) + b + 7.2) * 0.72) * (60 - a * 50) * 1.2) + 40;

								if (attackTime < 45) {
									a = (float)(Math.Sin(timer * 0.015) * 0.075);
									b = (float)(Math.Sin(timer * 0.01 + 1.2) * 0.4);
									
									float tempAngle = (float) (-Math.Sin((segment * (0.6 + a) + b + 7.2) * 0.72) * (100 - a * 50) * 1.2) + 44;
									
									// The last 45 attack ticks blend into the resting wave;
									// attackTime 15 gives one third attack angle and two thirds
									// rest.
									targetDirection = targetDirection * (attackTime / 45f) + tempAngle * ((45 - attackTime) / 45f);
								}
							}
						} 
						else if (id == 2)
						{
							if (attackTime == 0)
							{
								//Waves that rise and fall + some variation
								float a = (float)(Math.Sin(timer * 0.015 + 3.7) * 0.075);
								float b = (float)(Math.Sin(timer * 0.01 + 1.2 + 3.7) * 0.4);
								targetDirection = (float) (-Math.Sin((segment * (0.6 + a) + b + 7.2) * 0.72) * (100 - a * 50) * 1.2) + 44;
							} 
							else
							{
								float a = (float)(Math.Sin(attackTime * 0.05 + 3.7) * 0.09);
								float b = (float)(Math.Sin(attackTime * 0.03 + 1.2 + 3.7) * 0.45);
								targetDirection = (float) (-Math.Sin((segment * (0.6 + a) + b + 7.2) * 0.72) * (60 - a * 50) * 1.2) + 40;
								
								float tempAngle;

								if (attackTime < 45) {
									a = (float)(Math.Sin(timer * 0.015 + 3.7) * 0.075);
									b = (float)(Math.Sin(timer * 0.01 + 1.2 + 3.7) * 0.4);

									tempAngle = (float) (-Math.Sin((segment * (0.6 + a) + b + 7.2) * 0.72) * (100 - a * 50) * 1.2) + 44;

									targetDirection = targetDirection * (attackTime / 45f) + tempAngle * ((45 - attackTime) / 45f);
								}
							}

							targetDirection = 90 + (90 - targetDirection);
						}
						else
						{
							//Tentacle attacks!
							if (attackTime > 0){

								// The windup from 200 to 165 bends segments more with their index
								// and builds rotspeed, mirrored for id 3.
								if (attackTime >= 165) {
									
									if (attackTime == 200) {
										rotspeed = 0;
									}
									
									if (id == 3)
									{
										targetDirection = 90 + segment * 20 * (segment * 0.7f);
										rotspeed += -0.1f + segment * 0.05f * (attackTime - 165) * 0.1f;
									}
									else
									{
										targetDirection = 90 - segment * 20 * (segment * 0.7f);
										rotspeed -= -0.1f + segment * 0.05f * (attackTime - 165) * 0.1f;
									}
									
								} else {
									// Swing: segments 0 to 2 take rotspeed straight from a sine
									// over 165 ticks, one way then back; at 164 the root snaps
									// upright.
									if (segment < 3){
										if (attackTime == 164){
											if (segment == 0){
												direction = 90;
											}
											
											rotspeed = 0;
										} else {
											rotspeed = (float)(Math.Sin(((165 - attackTime + 2) / 82.5f) * Math.PI) * 4.6f);
										}
										
										if (id == 3) {
											rotspeed = -rotspeed;
										}

									}
								}
								
								if (id == 0 || id == 3)
								{
									if (segment == 0 && attackTime == 147)
									{
										Shmup.PlaySound(Shmup.sfxTentacleSweep1);
									}
									
									if (segment == 0 && attackTime == 80)
									{
										Shmup.PlaySound(Shmup.sfxTentacleSweep2);
									}
								}
								
								attackTime--;
								
							} else {
								targetDirection = (float)(Math.Sin((timer + segment * 24) * 0.02 + id) * 16 * ((segment + 1) * 0.8) + 90);
							}
						}
					}
					else
					{
						//Force vertical!
						direction = 90;
						// Hidden segments stay upright and harmless, and obscureTimer is reloaded
						// so hits stay off for a while after reveal; with 10 segments it is 21,
						// doubled for segment 0.
						visibleAndLethal = false;
						
						obscureTimer = 200 / totalSegments + 1;
						
						if (segment == 0) {
							obscureTimer = obscureTimer * 2;
						}
						
					}
					
					//If it's not attacking, do the regular rotation stuff.
					if (!(attackTime != 0 && attackTime < 165 && segment < 3 && id != 1) || id == 2){
						if (initSequenceTimer < 200 && id == 1){
							targetDirection += (initSequenceTimer * 0.0025f + 0.5f) * 10;
						}
						
						if (initSequenceTimer < 200 && id == 2){
							targetDirection -= (initSequenceTimer * 0.0025f + 0.5f) * 30;
						}

						TargetRotation();
					}
					
					// Health is reset to its cap on each intro tick, so damage taken then does not
					// carry over.
					if (initSequenceTimer < 200) {
						health = TENTACLE_MAX_HEALTH;
						
						if (id == 3)
						{
							health = 1104;
						}
						
						initSequenceTimer++;
						rotspeed *= 0.9f; //Decelerate to stop
					}
				}
			} else {
				// After collapse, attackTime counts up. For the first SPRAWL_TIME ticks the
				// tentacle jitters, and after that it sprawls to its final pose.
				if (attackTime < SPRAWL_TIME){
					// Every 5 ticks a random target of 81 to 98 degrees makes the fallen tentacle
					// twitch.
					if (attackTime % 5 == 0) {
						targetDirection = 81 + rand.Next(18);
					}
				} else {
					if (id == 0)
					{
						targetDirection = 185;
					}
					else if (id == 3)
					{
						targetDirection = 355;
					}
					else
					{
						if (attackTime - SPRAWL_TIME > 112 && attackTime - SPRAWL_TIME < 150 && attackTime % 4 == 0)
						{
							attackTime++;
						}
						
						int relAttackTime = attackTime - SPRAWL_TIME;
						
						// For 160 ticks normal ramps the curl in and a drift of 0.5 degree per
						// tick is added; after that targetDirection keeps its last value.
						if (relAttackTime < 160){
							float normal = 1;
							
							if (relAttackTime < 100) {
								normal = relAttackTime / 100f;
							}
							
							if (id == 1) {
								if (relAttackTime < 100) {
									normal = relAttackTime / 100f;
								}
								
								targetDirection = (float) (90 - (((float) ((1 + Math.Sin(((segment - relAttackTime * 0.025) + 5.65) * 0.39)) * 85 * (9f / (segment + 9))) + relAttackTime * 0.5f) * normal));
							} else {
								if (relAttackTime < 50) {
									normal = relAttackTime / 50f;
								}

								targetDirection = (float) (90 + (((float) ((1 + Math.Sin(((segment - relAttackTime * 0.02) + 3.85) * 0.39)) * 85 * (8f / (segment + 8))) + relAttackTime * 0.5f) * normal));
							}
						}
					}
				}
				
				TargetRotation();
				
				attackTime++;
			}
			
			direction += rotspeed;
			
			while (direction >= 360){
				direction -= 360;
			}
			
			while (direction < 0){
				direction += 360;
			}
			
			// Moves 7.65 pixels along the parent's angle, then 7.65 along this segment's own angle
			// (11.05 for segment 0), so each segment hangs off the previous one.
			parentX += Math.Cos(-parentDir / 180 * Math.PI) * 17 * 0.45f;
			parentY += Math.Sin(-parentDir / 180 * Math.PI) * 17 * 0.45f;
			
			if (segment == 0){
				x = parentX + Math.Cos(-direction / 180 * Math.PI) * 17 * 0.65f;
				y = parentY + Math.Sin(-direction / 180 * Math.PI) * 17 * 0.65f;
			} else {
				x = parentX + Math.Cos(-direction / 180 * Math.PI) * 17 * 0.45f;
				y = parentY + Math.Sin(-direction / 180 * Math.PI) * 17 * 0.45f;
			}
			
			
			// Twelve 15-degree frames repeat every 180 degrees; 90 and 270 both give frame 6.
			frame = (int)((direction + 7.5) / 15);
			
			while (frame >= 12){
				frame -= 12;
			}
			
			while (frame < 0){
				frame += 12;
			}
			
			if (!theLast){
				// Segments 0–3 give 0, 4–7 give 1 and 8–10 give 2; the tip always uses 3.
				anim = (int)(segment / 11f * 3);
			} else {
				anim = 3;
			}
			
			// Segments start 187 pixels lower and rise over the intro; a timer of 100 gives 93.
			int y_offset = (int)(187f * ((200 - initSequenceTimer) / 200f));
						
			X = (int)(x);
			Y = (int)(y + y_offset);
			altitude = (32 - (Y - y_offset)) / 3 + segment * 5;
			
			if (id == 1 || id == 2) {
				altitude = (32 - (Y - y_offset)) / 3 + segment;
			}
			
			int introTime = 200; 
			// Tick at which this segment starts rising; with 10 segments it is 180 for segment 0
			// and 18 for segment 9.
			int totalTimer = introTime - introTime / totalSegments * (segment+1);
			
			totalTimer += (int)((introTime / totalSegments + 1) * ((float)segment / totalSegments));
			
			if (initSequenceTimer < totalTimer) {
				altitude = -10; // hide
			} else {
				// Equals (altitude + 10) * (timer - start) / (200 - start) - 10, which reaches
				// full height as the intro ends.
				altitude = (int)(((altitude + 10) * ((initSequenceTimer - totalTimer) / (float)introTime)) * 
				                   ((float)introTime / (introTime - totalTimer))) - 10;
			}
			
			altitude += (int)((totalSegments - segment) * 0.2);
			
			// After the jitter the tentacle sinks to -10 over 200 ticks for ids 0 and 3, or to -12
			// over 160 ticks for the others.
			if (dead && !(attackTime < SPRAWL_TIME)){
				float animCounter = 1;

				if (id == 0 || id == 3)
				{
					if (attackTime - SPRAWL_TIME < 200)
					{
						animCounter = (attackTime - SPRAWL_TIME) / 200f;
					}

					altitude = (int)(-10 + ((altitude + 10) * (1 - animCounter)));
				}
				else
				{
					if (attackTime - SPRAWL_TIME < 160)
					{
						animCounter = (attackTime - SPRAWL_TIME) / 160f;
					}
					
					altitude = (int)(-12 + ((altitude + 12) * (1 - animCounter)));
				}
			}
			
			//Collision
			damage = 0;

			// Hits count only on revealed, non-recovering segments whose obscureTimer has run out,
			// and for ids 0 and 3 only below altitude 5.
			if ((altitude < 5 || id == 1 || id == 2)  && !recovery && visibleAndLethal && obscureTimer == 0){
				
				for (int i = 0; i < Shmup.proj.Count; i++){
					if (X + 22 > Shmup.proj[i].X && X < 
					    Shmup.proj[i].X + Shmup.proj[i].width &&
					    Y + 22 > Shmup.proj[i].Y && Y < 
					    Shmup.proj[i].Y + Shmup.proj[i].height && Shmup.proj[i].type < 4 && !Shmup.proj[i].delete){
						// Projectile damage 10 gives (int)(7.75 + 8.5) = 16.
						damage += (int)(Shmup.proj[i].damage * 0.775 + 8 + 0.5);
						Shmup.proj[i].delete = true;
					}
				}
			}
			
			if (!theLast){
				// The child updates from this segment's new joint and angle; recovery is copied
				// down, and outside recovery 30% of this segment's spin is passed on.
				damage += subsegment.Update(x, y, direction);
				subsegment.recovery = recovery;
				if (!recovery) {
					subsegment.direction += rotspeed * 0.3f;
				}
			}
			
			if (recovery){
				damage = 0;
			}
			
			if (segment == 0){
				if (damage > 0){
					health -= damage;
					
					Shmup.PlaySound(Shmup.sfxEnemyhit);
				}
				
				// Health below zero, not at zero, triggers recovery; health then restarts at 0 and
				// regains 1 per tick.
				if (health < 0 && !dead && !recovery){
					recovery = true;
					Shmup.PlaySound(Shmup.sfxTentacleDamage);
					health = 0;
					attackTime = 0;
				}
			}
			
			if (id == 3)
			{
				if(health < 1104)
				{
					health += 1;
				}
			}
			else if (health < TENTACLE_MAX_HEALTH) {
				health += 1;
			}
			
			// Recovery ends when health regains exactly 550, about 550 ticks later, and the flag
			// and spin are cleared on every segment below.
			if (health == 550 && recovery){
				recovery = false;
				rotspeed = 0;
				
				BossTentacle tempTentacle = subsegment;
				
				while (true){
					tempTentacle.rotspeed = 0;
					tempTentacle.recovery = false;
					
					if (tempTentacle.theLast){
						break;
					}
					tempTentacle = tempTentacle.subsegment;
				}
			}
			
			timer++;
			
			return damage;
		}
		
		/// <summary>
		/// Steers by acceleration: rotspeed moves 0.1 toward the target when it is more than 2
		/// degrees off, then damps by 0.8 within 10 degrees or by 0.98 beyond.
		/// </summary>
		void TargetRotation(){

			//Targeting
			if (direction - targetDirection > 180){
				targetDirection += 360;
			}

			if (targetDirection - direction > 180){
				direction += 360;
			}

			if (Math.Abs(direction - targetDirection) > 2){
				
					if (direction > targetDirection){
						rotspeed -= 0.1f;
					} else {
						rotspeed += 0.1f;
					}
			}
		
			if (Math.Abs(direction - targetDirection) < 10){
				rotspeed *= 0.8f;
			} else {
				rotspeed *= 0.98f;
			}
		}
		
		/// <summary>
		/// Lists the chain tip first, ending with this segment.
		/// </summary>
		public List<BossTentacle> GetSubSegments(){
			List<BossTentacle> g = new List<BossTentacle>();
			
			if (!theLast){
				g.AddRange(subsegment.GetSubSegments());
			}
			
			g.Add(this);
			
			return g;
		}
		
		public void Attack(){
			if (!recovery){
				attackTime = 200;

				BossTentacle temp = subsegment;

				while (true)
				{
					temp.attackTime = 200;
					if (temp.theLast)
					{
						break;
					}
					temp = temp.subsegment;
				}

				if (id == 0 || id == 3) {
					Shmup.PlaySound(Shmup.sfxTentacleWarn);
				}
			}
		}
		
		/// <summary>
		/// Timers of 110 and 105 sit below the 165 windup, so ids 0 and 3 go straight into the
		/// swing.
		/// </summary>
		public void ParryBeam(){
			attackTime = 110;
			BossTentacle temp = subsegment;
			while (true){
				temp.attackTime = 105;
				if (temp.theLast){
					break;
				}
				temp = temp.subsegment;
			}
		}
		
		/// <summary>
		/// Setting attackTime to 0 here starts the count-up that Update uses for the death
		/// sequence.
		/// </summary>
		public void Collapse(){
			dead = true;
			recovery = false;
			attackTime = 0;
			BossTentacle tentacleTemp = subsegment;
			while (true) {
				tentacleTemp.dead = true;
				tentacleTemp.recovery = false;
				tentacleTemp.attackTime = 0;
				
				if (tentacleTemp.theLast) {
					break;
				}
				
				tentacleTemp = tentacleTemp.subsegment;
			}
		}
	
		
	}
}
