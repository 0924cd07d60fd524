/*
 * Plays real levels on Shmup's static state, and each fact starts from a fresh game, since xunit
 * builds a new LevelTests for every fact and its constructor calls PlayTests.NewGame. Facts jump
 * to a level with StartLevel and pull the boss rows forward with SpawnToTheEnd. They then check
 * scoring, deaths from walls and tentacles, homing drops, the move to the next level and the
 * ending.
 */
using System.Linq;
using Xunit;

namespace Shmup
{
    public class LevelTests
    {
        public LevelTests()
        {
            PlayTests.NewGame();
        }

        // Spawns the rest of the level's table at once, its boss included.
        static Enemy[] SpawnToTheEnd()
        {
            // Pushing levelTimer past every row's tick makes the next game tick spawn all rows
            // left; types 3 and 6 and up are the bosses and minions of the last rows.
            Shmup.levelTimer = 9999;
            PlayTests.StepAlone(1);
            return Shmup.enemies.FindAll(e => e.type == 3 || e.type >= 6).ToArray();
        }

        [Fact]
        public void FinishingTheBossClearsTheLevelAndStartsTheNextWithWeaponsKept()
        {
            Player pl = Shmup.players[0];
            PlayTests.StepAlone(300);
            pl.AddOption(2);
            // Single holds because level 1 has exactly one boss row.
            Enemy boss = SpawnToTheEnd().Single();
            Assert.Equal(3, boss.type);
            PlayTests.StepAlone(230, boss);
            // With lives at 1 the next shot is the killing one, and the 10000 checked below is the
            // boss's score credited to shooter 0.
            boss.lives = 1;
            // A player shot at speed 0, placed on the boss so it hits in the next tick.
            Shmup.StaticProcreate(0, boss.X + 60, boss.Y + 20, 90, 0, 0);
            PlayTests.StepAlone(1, boss);
            Assert.Equal(10000, pl.Score);
            // Hit leaves a boss in place; UpdateGame removes it at -240 lives, which the next
            // asserts place after 239 ticks from the kill and by 241.
            Assert.False(boss.delete);
            PlayTests.StepAlone(238, boss);
            Assert.Contains(boss, Shmup.enemies);
            PlayTests.StepAlone(2, boss);
            Assert.Empty(Shmup.enemies);
            Assert.True(Shmup.levelclear);
            Assert.True(pl.goforward);

            // StartLevel waits until every ship is above y -40, so this loop waits out the
            // fly-off, bounded at 600 ticks.
            for (int i = 0; i < 600 && Shmup.level == 1; i++)
                PlayTests.StepAlone(1);
            Assert.Equal(2, Shmup.level);
            Assert.False(Shmup.levelclear);
            // The 240 comes from StartLevel, and the weapon and option checked below are kept
            // across the level change.
            Assert.Equal(240, pl.deathtimer);
            Assert.Contains(Shmup.texts, t => t.text == "STAGE 2");
            // Walls appear on the first level 2 tick, not in StartLevel.
            PlayTests.StepAlone(1);
            Assert.NotEmpty(Shmup.walls);
            Assert.Equal(2, pl.weapon);
            Assert.Single(pl.option);
        }

        [Fact]
        public void WallsAndLethalTentaclesKillAShipInPlay()
        {
            Player pl = Shmup.players[0];
            Shmup.StartLevel(2);
            PlayTests.StepAlone(300);
            Assert.Equal(2, pl.lives);
            // After 300 ticks the walls reach from above the screen top down to y 300, with none
            // left below it.
            Assert.True(Shmup.walls.All(w => w.y + Shmup.BGY <= 300) && Shmup.walls.Exists(w => w.y + Shmup.BGY < 0));
            // The wall check shifts the hitbox by BGY; at x 20 the next tick must cost exactly one
            // life.
            pl.setActualXNotJustPublicX(20);
            PlayTests.StepAlone(1);
            Assert.Equal(1, pl.lives);

            Shmup.StartLevel(4);
            Enemy boss = SpawnToTheEnd().Single();
            PlayTests.StepAlone(300, boss);
            BossTentacle segment = boss.tentacles[0].GetSubSegments().Last();
            Assert.True(segment.visibleAndLethal);
            // With Up held and x matched to the segment each tick, the loop runs until a life is
            // lost or 100 ticks pass; the ship must end above the segment's bottom edge.
            Shmup.keys[Shmup.kbSpP1_Up] = true;
            for (int i = 0; i < 100 && pl.lives == 1; i++)
            {
                pl.setActualXNotJustPublicX(segment.X + 5);
                PlayTests.StepAlone(1, boss);
            }
            Assert.Equal(0, pl.lives);
            Assert.True(pl.Y < segment.Y + 22);
        }

        [Fact]
        public void BossFourTentaclesTakeHitsFromPlayerShots()
        {
            Shmup.StartLevel(4);
            Enemy boss = SpawnToTheEnd().Single();
            Assert.Equal(8, boss.type);
            PlayTests.StepAlone(400, boss);
            BossTentacle tentacle = boss.tentacles[1];
            BossTentacle segment = tentacle.GetSubSegments().Last();
            // Both shots sit on the same point of the segment; the enemy-hit loop skips the type 5
            // enemy shot, so only the type 1 player shot can be used up.
            Projectile shot = Shmup.StaticProcreate(1, segment.X + 11, segment.Y + 6, 90, 0, 0);
            Shmup.StaticProcreate(5, segment.X + 11, segment.Y + 6, 90, 0, 2);
            PlayTests.StepAlone(1, boss);
            Assert.True(shot.delete);
            Assert.Equal(1200 - (int)(14 * 0.775 + 8 + 0.5) + 1, tentacle.health);
        }

        [Fact]
        public void BombsDropShotsThatHomeOnThePlayer()
        {
            Player pl = Shmup.players[0];
            PlayTests.StepAlone(300);
            // A type 8 enemy shot, which drops new shots into proj as it updates.
            Shmup.StaticProcreate(8, 120, 0, 270, 1.7, 2);
            for (int i = 0; i < 15; i++)
            {
                Shmup.enemies.Clear();
                Shmup.Update();
            }
            Projectile drop = Shmup.proj.Find(p => p.type == 9);
            Assert.NotNull(drop);
            // StaticProcreate stamps the aim point set at the start of the tick, the centre of the
            // first living ship, so this holds while the ship stays still.
            Assert.Equal(pl.X + 9, drop.playerTargetX);
            Assert.Equal(pl.Y + 9, drop.playerTargetY);
        }

        [Fact]
        public void AfterTheFifthLevelTheShipsFlyOffToTheEnding()
        {
            Player pl = Shmup.players[0];
            Shmup.StartLevel(5);
            Enemy[] minions = SpawnToTheEnd();
            // The minion rows give centres 19, 66, 175 and 222, and these are their boxes' left
            // edges, each 11 less.
            Assert.Equal(new[] { 8, 55, 164, 211 }, minions.Select(e => e.X).OrderBy(x => x));
            PlayTests.StepAlone(1);
            Assert.True(Shmup.levelclear);
            // goforwardEnding is set because 5 is the last level.
            Assert.True(pl.goforwardEnding);
            for (int i = 0; i < 600 && !Shmup.texts.Exists(t => t.text == "CONGRATULATIONS"); i++)
                PlayTests.StepAlone(1);
            // The ending text appears only once every ship is above y -40, and the level stays 5.
            Assert.True(pl.Y < -40);
            Assert.Equal(5, Shmup.level);
            // 300 ticks outlast the 240-tick countdown, so the title's menu text is back.
            PlayTests.StepAlone(300);
            Assert.Contains(Shmup.texts, t => t.text == "1 PLAYER");
        }
    }
}
