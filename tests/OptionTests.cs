/*
 * Checks the drones a player gains from powerups. An enemy kill drops a powerup, picking it up
 * adds a drone and sets the weapon, the drone fires its own shots, and a homing shot locks onto
 * the nearest living enemy. Each test starts from a new one-player game stepped 300 ticks with the
 * level's enemies removed, so only the enemies a test adds are present.
 */
using Xunit;

namespace Shmup
{
    public class OptionTests
    {
        public OptionTests()
        {
            PlayTests.NewGame();
            PlayTests.StepAlone(300);
        }

        /// <summary>
        /// Holds fire and steps up to 120 ticks until a projectile of type 1 to 3 exists, returning
        /// it, or null if none comes; keep is passed to StepAlone so the test's enemies survive.
        /// </summary>
        static Projectile FirstOptionShot(params Enemy[] keep)
        {
            Shmup.keys[Shmup.kbSpP1_Shoot] = true;
            for (int i = 0; i < 120; i++)
            {
                PlayTests.StepAlone(1, keep);
                Projectile p = Shmup.proj.Find(x => x.type > 0 && x.type < 4);
                if (p != null)
                    return p;
            }
            return null;
        }

        [Fact]
        public void AKillDropsAPowerupThatAddsAFiringDrone()
        {
            Player pl = Shmup.players[0];
            Enemy e = new Enemy(1, 120, 60, 1);
            e.lives = 1;
            Shmup.enemies.Add(e);
            Shmup.StaticProcreate(0, e.X + 20, e.Y + 10, 90, 0, 0);
            PlayTests.StepAlone(1, e);
            Powerup u = Assert.Single(Shmup.powerups);
            Assert.Equal(1, u.type);
            // The powerup appears near the enemy's X minus 6, within 3 either way: 111 to 117
            // here.
            Assert.InRange(u.X, 120 - 6 - 3, 120 - 6 + 3);

            // A powerup placed 3 past the ship's position is picked up on the next tick.
            Shmup.powerups[0] = new Powerup(1, pl.X + 3, pl.Y + 3);
            PlayTests.StepAlone(1);
            Assert.Empty(Shmup.powerups);
            Assert.Single(pl.option);
            Assert.Equal(1, pl.weapon);

            Projectile shot = FirstOptionShot();
            Assert.NotNull(shot);
            Assert.Equal(1, shot.type);
            Assert.Equal(0, shot.shooter);

            // A second pick-up of the same type adds one more drone.
            Shmup.powerups.Add(new Powerup(1, pl.X + 3, pl.Y + 3));
            PlayTests.StepAlone(1);
            Assert.Equal(2, pl.option.Count);
        }

        [Fact]
        public void AHomingShotTargetsTheNearestLivingEnemyAndScoresForItsPlayer()
        {
            Player pl = Shmup.players[0];
            pl.AddOption(3);
            // The ship's own straight shots go into far, which they cannot kill.
            Enemy near = new Enemy(1, pl.X + 69, pl.Y - 60, -1);
            Enemy dead = new Enemy(1, pl.X + 9, pl.Y - 30, -1);
            Enemy far = new Enemy(1, pl.X + 9, pl.Y - 150, -1);
            dead.delete = true;
            near.lives = 4;
            Enemy[] all = { dead, far, near };
            Shmup.enemies.AddRange(all);
            Projectile shot = FirstOptionShot(all);
            Assert.Same(near, shot.target);
            // Steps until the kill scores; the score must equal near's own score value, so a
            // drone's homing kill is credited to its player.
            for (int i = 0; i < 60 && pl.Score == 0; i++)
                PlayTests.StepAlone(1, all);
            Assert.Equal(near.score, pl.Score);
        }
    }
}
