/*
 * Holds the shared step helpers and the core gameplay tests. These cover ship movement and firing,
 * enemy damage and scoring, losing lives, game over and extra lives, and how parachutes drift.
 * Everything works on Shmup's static lists (enemies, proj, players, texts) and its keys array, and
 * each test here starts a new one-player game in the constructor. StepAlone isolates a test from
 * the level's enemies and their fire, while Step lets the game run untouched.
 */
using System;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Shmup
{
    public class PlayTests
    {
        public PlayTests()
        {
            NewGame();
        }

        /// <summary>
        /// Clears held keys before starting a one-player game; OptionTests uses it as well.
        /// </summary>
        internal static void NewGame()
        {
            Array.Clear(Shmup.keys, 0, Shmup.keys.Length);
            Shmup.StartGame(1, -1);
        }

        internal static void Step(int ticks)
        {
            for (int i = 0; i < ticks; i++)
                Shmup.Update();
        }

        // Steps with the level's own enemies, all but keep, and their shots taken away each tick.
        internal static void StepAlone(int ticks, params Enemy[] keep)
        {
            for (int i = 0; i < ticks; i++)
            {
                Shmup.enemies.RemoveAll(e => Array.IndexOf(keep, e) < 0);
                // Projectiles of type 4 and above are the kind ShootAt fires at the ship, so
                // removing them keeps enemy fire off the player.
                Shmup.proj.RemoveAll(p => p.type >= 4);
                Shmup.Update();
            }
        }

        internal static void ShootAt(Player pl)
        {
            // Spawns a type-4 shot with shooter 2 on the ship's body, then one tick resolves the
            // hit.
            Shmup.StaticProcreate(4, pl.X + 9, pl.Y + 6, 270, 0, 2);
            Step(1);
        }

        [Fact]
        public void ShipEntersMovesWithTheArrowsAndFiresUp()
        {
            Player pl = Shmup.players[0];
            StepAlone(200);
            // After 200 ticks the ship has flown in and sits between Y 150 and 300.
            Assert.True(pl.Y < 300 && pl.Y > 150);
            int x = pl.X;
            Shmup.keys[Shmup.kbSpP1_Left] = true;
            StepAlone(10);
            Assert.True(pl.X < x - 20);
            StepAlone(60);
            Shmup.keys[Shmup.kbSpP1_Left] = false;
            // Holding Left for 70 ticks stops the ship at X -5 rather than further out.
            Assert.Equal(-5, pl.X);

            Shmup.keys[Shmup.kbSpP1_Shoot] = true;
            StepAlone(1);
            Projectile shot = Shmup.proj.Find(p => p.type == 0);
            Assert.NotNull(shot);
            int y = shot.Y;
            StepAlone(1);
            Assert.True(shot.Y < y && shot.Y < pl.Y);
        }

        [Fact]
        public void ShootingAnEnemyDownScoresAndRemovesIt()
        {
            Player pl = Shmup.players[0];
            StepAlone(200);
            Enemy e = new Enemy(1, pl.X + 9, pl.Y - 100, -1);
            e.lives = 4;
            Shmup.enemies.Add(e);
            Shmup.keys[Shmup.kbSpP1_Shoot] = true;
            for (int i = 0; i < 60 && pl.Score == 0; i++)
                StepAlone(1, e);
            // An enemy with 4 lives dies within 60 ticks of held fire and scores 700; it is only
            // flagged for deletion and leaves the list within 6 more ticks.
            Assert.Equal(700, pl.Score);
            Assert.True(e.delete);
            Assert.True(e.lives <= 0);
            StepAlone(6, e);
            Assert.DoesNotContain(e, Shmup.enemies);
        }

        [Fact]
        public void EachShotTakesItsDamageAndOnlyThePlayersHurtEnemies()
        {
            Enemy e = new Enemy(1, 120, 100, -1);
            Shmup.enemies.Add(e);
            Shmup.StaticProcreate(4, e.X + 20, e.Y + 10, 90, 0, 2);
            Step(1);
            // The type-4 shot from shooter 2 leaves the enemy at 92 lives. The type-1 shot from
            // shooter 0 then takes 14, sets hit to 3 and is used up, but scores nothing while the
            // enemy lives.
            Assert.Equal(92, e.lives);
            Shmup.StaticProcreate(1, e.X + 20, e.Y + 10, 90, 0, 0);
            Step(1);
            Assert.Equal(92 - 14, e.lives);
            Assert.Equal(3, e.hit);
            Assert.Equal(0, Shmup.players[0].Score);
            Assert.DoesNotContain(Shmup.proj, p => p.type == 1);
        }

        [Fact]
        public void BeingHitCostsALifeAndTheShipReenters()
        {
            Player pl = Shmup.players[0];
            StepAlone(300);
            Assert.Equal(0, pl.deathtimer);
            ShootAt(pl);
            Assert.Equal(1, pl.lives);
            // A hit costs one life and sets deathtimer to 240; a second hit while deathtimer runs
            // costs nothing.
            Assert.Equal(240, pl.deathtimer);
            ShootAt(pl);
            Assert.Equal(1, pl.lives);
            StepAlone(200);
            // After 200 ticks the ship is back on screen at X 112, and by 300 ticks deathtimer is
            // 0 and touching an enemy costs a life again.
            Assert.True(pl.Y < 300 && pl.X == 112);
            StepAlone(100);
            Assert.Equal(0, pl.deathtimer);
            Shmup.enemies.Add(new Enemy(0, pl.X + 9, pl.Y + 9, -1));
            Step(1);
            Assert.Equal(0, pl.lives);
        }

        [Fact]
        public void LosingTheLastLifeEndsTheGameUnlessAnExtraLifeComes()
        {
            Player pl = Shmup.players[0];
            StepAlone(300);
            pl.lives = 0;
            ShootAt(pl);
            Assert.Equal(-1, pl.lives);
            Assert.Contains(Shmup.texts, t => t.text == "GAME OVER");

            pl.Score = 49900;
            // Taking the score from 49900 to 50100 crosses 50000 and grants a life, lifting lives
            // from -1 to 0. Within 140 ticks the ship is back and deathtimer is 0.
            pl.Score = 50100;
            Assert.Equal(0, pl.lives);
            StepAlone(140);
            Assert.Equal(0, pl.deathtimer);

            pl.lives = 0;
            ShootAt(pl);
            // Losing the last life again with no extra life returns to the title within 300 ticks.
            StepAlone(300);
            Assert.Contains(Shmup.texts, t => t.text == "1 PLAYER");
        }

        [Fact]
        public void ParachutesDriftAwayFromTheSideTheyCameIn()
        {
            Shmup.enemies.Clear();
            for (int i = 0; i < 10; i++)
            {
                Shmup.enemies.Add(new Enemy(2, 40, -100, -1));
                Shmup.enemies.Add(new Enemy(2, 200, -100, -1));
            }
            for (int i = 0; i < 40; i++)
                foreach (Enemy e in Shmup.enemies)
                    e.Update(120, 250);
            int left = 0, right = 0;
            foreach (Enemy e in Shmup.enemies)
                if (e.X < 120) left += e.X - 32; else right += e.X - 192;
            Assert.True(left > 0);
            Assert.True(right < 0);
        }
    }
}
