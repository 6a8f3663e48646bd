/*
 * Drives the one shared Game1 through GameFixture: each test first puts the level's units back and
 * places the player, then writes unit fields, holds keys, runs frames and reads the fields back.
 * xUnit builds a new GameTests for each test, so the constructor's Restart runs before every test.
 * All classes in the "Game" collection share one fixture and run one after another, so a test sees
 * only what Restart leaves behind.
 */
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace LOTR_The_battles.Tests
{
    /// <summary>
    /// The jobs of Game1.Update, one frame at a time, from the units that level.xml places. The
    /// player is moved out of the Rohan soldiers' reach first, so that an uruk placed on him fights
    /// him alone.
    /// </summary>
    [Collection("Game")]
    public class GameTests
    {
        readonly GameFixture game;
        readonly Vector3 start;

        public GameTests(GameFixture fixture)
        {
            game = fixture;
            // Level() puts the player at Mission.startpos (0, 0, -3000); this start is 3000 to the
            // side of it.
            start = new Vector3(-3000, 0, -3000);
            Restart();
        }

        void Restart()
        {
            game.Reset();
            // The player is placed after Reset, because Reset's Level() puts every unit back in
            // its level place.
            game.Set("player", 0, "Position", start);
        }

        [Fact]
        public void StartPlacesTheUnitsOfTheLevelFileWithTheirModels()
        {
            // These values come from level.xml, which Game1 read when it started.
            Assert.Equal(new Vector3(0, 0, -3000), Game1.Mission.startpos);
            Assert.Equal(new Vector3(0, 0, -2000), game.Get<Vector3>("rohankrieger", 2, "Position"));
            Assert.NotNull(game.Get<Model>("rohankrieger", 0, "Model"));
            Assert.NotNull(game.Get<Model>("urukhai", 0, "Model"));
            Assert.NotNull(game.Get<Model>("trol", 0, "Model"));
        }

        [Fact]
        public void WASDMoveThePlayerTenAFrame()
        {
            game.Hold(Keys.A, Keys.W);
            game.Frames(1);
            // With A and W held for one frame, the player moves (10, 0, 10) from start. So A adds
            // 10 to X and W adds 10 to Z.
            Assert.Equal(start + new Vector3(10, 0, 10), game.Get<Vector3>("player", 0, "Position"));

            game.Hold(Keys.D, Keys.S);
            game.Frames(2);
            // D and S held for two frames take 20 off each axis: start + 10 becomes start - 10.
            Assert.Equal(start - new Vector3(10, 0, 10), game.Get<Vector3>("player", 0, "Position"));
        }

        [Fact]
        public void SpaceHurtsATouchedUrukUntilItIsDead()
        {
            game.Set("urukhai", 0, "Position", start);
            game.Set("urukhai", 0, "Health", 100);
            // LeftControl keeps the uruk's hit off the player, as ControlBlocksTheUruksHit shows.
            // Only the player's Space hit counts here.
            game.Hold(Keys.Space, Keys.LeftControl);
            game.Frames(1);
            // One hit takes 50, so 100 becomes 50. The second frame takes it to 0, and the uruk is
            // Dead.
            Assert.Equal(50, game.Get<int>("urukhai", 0, "Health"));
            Assert.False(game.Get<bool>("urukhai", 0, "Dead"));

            game.Frames(1);
            Assert.True(game.Get<bool>("urukhai", 0, "Dead"));
            // Uruk 1 keeps its 1000, so Space hurts only the uruk it touches.
            Assert.Equal(1000, game.Get<int>("urukhai", 1, "Health"));
        }

        [Fact]
        public void ShiftDoublesTheSpeedAndPushesATouchedUruk()
        {
            game.Set("urukhai", 0, "Position", start);
            // WT 2, as after its first hit: for two seconds the uruk does not jump back onto the player.
            game.Set("urukhai", 0, "WT", 2f);
            game.Hold(Keys.LeftShift);
            game.Frames(1);
            // With no Space held, Shift alone pushes the touched uruk 50 along X.
            Assert.Equal(start.X + 50, game.Get<Vector3>("urukhai", 0, "Position").X);

            game.Hold(Keys.LeftShift, Keys.A);
            game.Frames(1);
            // Shift doubles the step of 10, so A moves the player 20.
            Assert.Equal(start.X + 20, game.Get<Vector3>("player", 0, "Position").X);
        }

        [Fact]
        public void ControlBlocksTheUruksHit()
        {
            game.Set("urukhai", 0, "Position", start);
            game.Hold(Keys.LeftControl);
            game.Frames(1);
            Assert.Equal(1000, game.Get<int>("player", 0, "Health"));
            // Without Control the player would be at 950 and pushed back 50, as the next test
            // shows.
            Assert.Equal(start, game.Get<Vector3>("player", 0, "Position"));
        }

        [Fact]
        public void AnUrukThatSeesThePlayerJumpsOnHimAndHitsUntilHeIsDead()
        {
            game.Set("urukhai", 0, "Position", start + new Vector3(0, 0, 500));
            game.Frames(1);
            // After one frame the uruk has jumped from 500 ahead to 10 behind the player on Z, at
            // start.Z - 10.
            Assert.Equal(start, game.Get<Vector3>("urukhai", 0, "Position") + new Vector3(0, 0, 10));
            game.Frames(1);
            Assert.Equal(950, game.Get<int>("player", 0, "Health"));
            // The hit costs 50 health and pushes the player 50 along -Z.
            Assert.Equal(start.Z - 50, game.Get<Vector3>("player", 0, "Position").Z);
            Assert.False(game.Get<bool>("player", 0, "Dead"));

            // After two and a half seconds out of sight (five frames half a second apart), the
            // uruk's wait after its hit is over and it jumps on the player again.
            game.Set("urukhai", 0, "Position", start + new Vector3(0, 0, 3000));
            for (int i = 0; i < 5; i++)
            {
                // The wait is timed by the clock: the fixture turns off the fixed time step, so
                // each frame is as long as the real time since the last one.
                Thread.Sleep(500);
                game.Frames(1);
            }
            game.Set("urukhai", 0, "Position", start + new Vector3(0, 0, 500));
            game.Frames(1);
            // The player now stands at start.Z - 50, so the second jump lands 10 behind him, at
            // start.Z - 60.
            Assert.Equal(start.Z - 60, game.Get<Vector3>("urukhai", 0, "Position").Z);

            Restart();
            game.Set("player", 0, "Health", 50);
            game.Set("urukhai", 0, "Position", start + new Vector3(0, 0, 500));
            // One frame for the jump and one for the hit of 50 take health 50 to 0.
            game.Frames(2);
            Assert.True(game.Get<bool>("player", 0, "Dead"));
        }

        [Fact]
        public void UruksAndRohanSoldiersHurtEachOtherAndASoldierAtZeroDies()
        {
            // Reading the soldier's own position puts the uruk on him wherever level.xml placed
            // him.
            Vector3 soldier = game.Get<Vector3>("rohankrieger", 0, "Position");
            game.Set("rohankrieger", 0, "Health", 50);
            game.Set("urukhai", 0, "Position", soldier);
            game.Frames(1);
            Assert.Equal(950, game.Get<int>("urukhai", 0, "Health"));
            // One frame is enough for both hits: each takes 50, so the uruk goes from 1000 to 950
            // and the soldier from 50 to 0.
            Assert.Equal(0, game.Get<int>("rohankrieger", 0, "Health"));
            Assert.True(game.Get<bool>("rohankrieger", 0, "Dead"));
        }

        [Fact]
        public void ATrollThatSeesThePlayerKillsHimAndEKillsTheTrollsInSight()
        {
            game.Set("trol", 0, "Position", start + new Vector3(0, 0, 100));
            game.Frames(2);
            Assert.True(game.Get<bool>("trol", 0, "Attack"));
            // Two frames with the troll 100 ahead are enough to set Attack and kill the player.
            Assert.True(game.Get<bool>("player", 0, "Dead"));

            Restart();
            game.Set("trol", 0, "Position", start + new Vector3(0, 0, 300));
            game.Hold(Keys.E);
            game.Frames(1);
            Assert.True(game.Get<bool>("trol", 0, "Dead"));
            // Troll 1 stays at its level place and is not in sight, so E leaves it alive. The
            // player keeps 1000 because E costs him nothing.
            Assert.False(game.Get<bool>("trol", 1, "Dead"));
            Assert.Equal(1000, game.Get<int>("player", 0, "Health"));
        }

        [Fact]
        public void UruksAndTrollsPatrolTenAFrameAndTurnAtFiveThousand()
        {
            game.Frames(1);
            Assert.Equal(-10, game.Get<Vector3>("urukhai", 1, "Position").Z);
            // After one frame from their level places, both have moved 10 along -Z.
            Assert.Equal(-10, game.Get<Vector3>("trol", 1, "Position").Z);

            game.Set("urukhai", 1, "Position", new Vector3(-3000, 0, -4990));
            game.Set("trol", 1, "Position", new Vector3(3000, 0, -4990));
            game.Frames(2);
            Assert.Equal(-4980, game.Get<Vector3>("urukhai", 1, "Position").Z);
            // From -4990, two frames end at -4980, so both reached the -5000 limit and turned
            // back.
            Assert.Equal(-4980, game.Get<Vector3>("trol", 1, "Position").Z);

            game.Set("urukhai", 1, "Position", new Vector3(-3000, 0, 4990));
            game.Set("trol", 1, "Position", new Vector3(3000, 0, 4990));
            game.Frames(3);
            Assert.Equal(4990, game.Get<Vector3>("urukhai", 1, "Position").Z);
            // After the turn they head toward +5000. Three frames from 4990 leave the uruk at 4990
            // and the troll at 4980, so their turns at +5000 leave them 10 apart.
            Assert.Equal(4980, game.Get<Vector3>("trol", 1, "Position").Z);
        }
    }
}
