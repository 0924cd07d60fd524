using System;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Shmup
{
    public class PlayTests
    {
        public PlayTests()
        {
            Array.Clear(Shmup.keys, 0, Shmup.keys.Length);
        }

        static void Step(int ticks)
        {
            for (int i = 0; i < ticks; i++)
                Shmup.Update();
        }

        [Fact]
        public void ShipEntersMovesWithTheArrowsAndFiresUp()
        {
            Shmup.StartGame();
            Player pl = Shmup.players[0];
            Step(200);
            Assert.True(pl.Y < 300 && pl.Y > 150);
            int x = pl.X;
            Shmup.keys[Shmup.kbSpP1_Left] = true;
            Step(10);
            Assert.True(pl.X < x - 20);
            Step(60);
            Shmup.keys[Shmup.kbSpP1_Left] = false;
            Assert.Equal(-5, pl.X);

            Shmup.keys[Shmup.kbSpP1_Shoot] = true;
            Step(1);
            Projectile shot = Shmup.proj.Find(p => p.type == 0);
            Assert.NotNull(shot);
            int y = shot.Y;
            Step(1);
            Assert.True(shot.Y < y && shot.Y < pl.Y);
        }
    }
}
