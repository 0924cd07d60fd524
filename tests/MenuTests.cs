/*
 * Exercises the menu flow through the static Shmup state: the intro, the title, the demos that
 * start when the title is left idle, and the start of one- and two-player games. Each test sets
 * entries of the shared Shmup.keys array and advances the game with Shmup.Update, directly or
 * through the PlayTests step helpers. It then checks the texts, players and flags the game
 * exposes. The title counts as shown while a "1 PLAYER" text exists.
 */
using System;
using Xunit;

namespace Shmup
{
    public class MenuTests
    {
        public MenuTests()
        {
            // Shmup.keys is static and shared by every test class, so a key left held by an
            // earlier test would otherwise carry into this one.
            Array.Clear(Shmup.keys, 0, Shmup.keys.Length);
        }

        static bool OnTitle()
        {
            return Shmup.texts.Exists(t => t.text == "1 PLAYER");
        }

        /// <summary>
        /// Holds the key for exactly one tick, then releases it so it does not stay down during
        /// later steps.
        /// </summary>
        static void Press(int key)
        {
            Shmup.KeyDown(key);
            Shmup.Update();
            Shmup.keys[key] = false;
        }

        [Fact]
        public void TheIntroLeadsToTheTitleOnAKeyOrAtItsEnd()
        {
            Shmup.StartIntro();
            // After 300 ticks the intro is still running, and a key skips straight to the title;
            // left alone, the intro reaches the title within 600 ticks.
            PlayTests.Step(300);
            Assert.False(OnTitle());
            Press(Shmup.kbSpP1_Left);
            Assert.True(OnTitle());

            Shmup.StartIntro();
            PlayTests.Step(600);
            Assert.True(OnTitle());
        }

        [Fact]
        public void TheTitleStartsAOneOrTwoPlayerGame()
        {
            Shmup.ShowTitle();
            // Up then Shoot on the title selects one player, and Down then Shoot selects two,
            // which sets multiplay.
            Press(Shmup.kbSpP1_Up);
            Press(Shmup.kbSpP1_Shoot);
            Assert.Single(Shmup.players);
            Assert.False(Shmup.multiplay || Shmup.demo);

            Shmup.ShowTitle();
            Press(Shmup.kbSpP1_Down);
            Press(Shmup.kbSpP1_Shoot);
            Assert.Equal(2, Shmup.players.Count);
            Assert.True(Shmup.multiplay);
        }

        [Fact]
        public void LeftIdleTheTitleRunsEachDemoInTurnAndAKeyEndsIt()
        {
            // Keeps the ship's X at the end of the level 1 demo for each of the two runs, so the
            // runs can be compared.
            int[] x = new int[2];
            for (int run = 0; run < 2; run++)
            {
                for (int level = 1; level <= 3; level++)
                {
                    Shmup.ShowTitle();
                    // 600 idle ticks on the title start a demo, and each return to the title runs
                    // the next level, 1 to 3; the second run starts again at level 1.
                    PlayTests.Step(600);
                    Assert.True(Shmup.demo);
                    Assert.Equal(level, Shmup.level);
                    Player pl = Shmup.players[0];
                    bool fired = false, moved = false;
                    for (int i = 0; i < 600; i++)
                    {
                        PlayTests.Step(1);
                        fired |= Shmup.proj.Exists(p => p.type == 0);
                        // Movement counts only while deathtimer is below 140 and X differs from
                        // 112, the X PlayTests sees the entering ship at.
                        moved |= pl.deathtimer < 140 && pl.X != 112;
                    }
                    Assert.True(fired && moved);
                    if (level == 1)
                        x[run] = pl.X;
                    Press(Shmup.kbSpP1_Left);
                    Assert.True(OnTitle());
                }
            }
            // A replay moves the ship the same way.
            Assert.Equal(x[0], x[1]);

            // The demo's end, or its player's game over, brings the title back.
            Shmup.ShowTitle();
            PlayTests.Step(600);
            int ticks = 0;
            for (; ticks < 3000 && !OnTitle(); ticks++)
                PlayTests.Step(1);
            // The demo must last between 1000 and 2701 further ticks before the title comes back
            // by itself.
            Assert.InRange(ticks, 1000, 2701);
        }

        [Fact]
        public void TwoPlayersEnterApartAndEachUsesItsOwnKeysAndScore()
        {
            Shmup.StartGame(2, -1);
            Player p1 = Shmup.players[0], p2 = Shmup.players[1];
            PlayTests.StepAlone(300);
            // The two ships enter at different X positions, 87 and 137.
            Assert.Equal(87, p1.X);
            Assert.Equal(137, p2.X);

            // The multiplayer keys are separate per player: player 2's Left moves only p2, and
            // player 1's Shoot produces only shots with shooter 0.
            Shmup.keys[Shmup.kbMpP2_Left] = true;
            Shmup.keys[Shmup.kbMpP1_Shoot] = true;
            PlayTests.StepAlone(5);
            Assert.Equal(87, p1.X);
            Assert.True(p2.X < 137);
            Assert.True(Shmup.proj.TrueForAll(p => p.shooter == 0));

            Enemy e = new Enemy(0, p2.X + 9, p2.Y - 40, -1);
            e.lives = 1;
            Shmup.enemies.Add(e);
            // The last argument is the shooter, here index 1, so killing the one-life enemy
            // credits 230 to p2 and nothing to p1.
            Shmup.StaticProcreate(0, e.X + 12, e.Y + 12, 90, 0, 1);
            PlayTests.StepAlone(1, e);
            Assert.Equal(0, p1.Score);
            Assert.Equal(230, p2.Score);

            p1.lives = 0;
            PlayTests.ShootAt(p1);
            // Player 1 at -1 lives does not end the game while player 2 still plays; GAME OVER
            // appears only once both have lost their last life.
            Assert.Equal(-1, p1.lives);
            Assert.DoesNotContain(Shmup.texts, t => t.text == "GAME OVER");
            p2.lives = 0;
            PlayTests.ShootAt(p2);
            Assert.Contains(Shmup.texts, t => t.text == "GAME OVER");
        }
    }
}
