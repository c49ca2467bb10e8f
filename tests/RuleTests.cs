/*
 * Rule tests for goals, round ends, saves and walls. Each test hands its body to g.Run, loads a
 * stage and round with g.Round, and reads private fields of the game objects through the Field
 * helper imported from GameFixture. It then drives the game with key presses and simulated time,
 * and checks Globals and the player's save data. The [Collection("game")] attribute makes xUnit
 * give every class the same fixture and run these tests one after another rather than in parallel,
 * since they share Globals, ProfileSignIn.Players[0] and the save file.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using FarseerGames.FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using SaveDataExtension;
using Xunit;
using static PearlMania.Tests.GameFixture;

namespace PearlMania.Tests
{
    /// <summary>Goals: which pearl counts, and the three-second countdown.</summary>
    [Collection("game")]
    public class GoalRules
    {
        readonly GameFixture g;

        /// <summary>
        /// xUnit passes in the single GameFixture that belongs to the "game" collection.
        /// </summary>
        public GoalRules(GameFixture g)
        {
            this.g = g;
        }

        [Fact]
        public void Only_a_pearl_of_the_goal_colour_or_the_metal_pearl_counts_in_a_goal()
        {
            g.Run(() =>
            {
                // S3_L2: green and purple goals; a green, a purple and a metal pearl.
                GameStatePlay play = g.Round(3, 2);
                List<Pearl> pearls = Field<PearlManager>(play, "pearlManager").Pearls;
                List<LevelObject> objects = Field<LevelManager>(play, "levelManager").levelObjects;
                Pearl purple = pearls.Single(p => p.ObjType == (int)ObjectType.purplePearl);
                Pearl metal = pearls.Single(p => p.ObjType == (int)ObjectType.reversePearl);
                g.BlastOffBoard(Field<Player>(play, "player"));
                // The purple pearl is set 10 units to the right of the green goal's position, and
                // the metal pearl next to the purple goal.
                Put(purple, objects.First(o => o.ObjType == (int)ObjectType.greenFinish).Position + new Vector2(10, 0));
                Put(metal, objects.First(o => o.ObjType == (int)ObjectType.purpleFinish).Position + new Vector2(10, 0));
                // 3.5 seconds passes the three-second countdown by half a second, so any pearl
                // that counts has had time to score.
                g.Seconds(3.5);
                Assert.True(metal.Explode, "the metal pearl scores in any goal");
                Assert.False(purple.Explode, "a purple pearl does not score in a green goal");
                // The round holds three pearls, so 2 means the metal pearl was the only one
                // counted.
                Assert.Equal(2, Globals.NumberOfPerls);
            });
        }

        [Fact]
        public void A_pearl_scores_only_after_three_unbroken_seconds_in_its_goal()
        {
            g.Run(() =>
            {
                GameStatePlay play = g.Round(1, 1);
                Pearl pearl = Field<PearlManager>(play, "pearlManager").Pearls.Single();
                Vector2 goal = Field<LevelManager>(play, "levelManager").levelObjects.OfType<Goals>().Single().Position;
                g.BlastOffBoard(Field<Player>(play, "player"));
                Put(pearl, goal + new Vector2(10, 0));
                // After 2.5 of the 3 seconds the pearl has not scored yet.
                g.Seconds(2.5);
                Assert.Equal(1, Globals.NumberOfPerls);
                // Moving the pearl away for a single step must restart the countdown, not just
                // pause it.
                Put(pearl, new Vector2(640, 200));
                g.Step();
                Put(pearl, goal + new Vector2(10, 0));
                // If the countdown had only paused, 2.5 + 2.5 = 5 seconds would already have
                // scored, so a count of 1 here shows the restart.
                g.Seconds(2.5);
                Assert.Equal(1, Globals.NumberOfPerls);
                // One more second makes 3.5 unbroken seconds, which is past the three, so the
                // pearl scores.
                g.Seconds(1);
                Assert.Equal(0, Globals.NumberOfPerls);
            });
        }
    }

    /// <summary>A round's end: the reset, the bonus, and what the win box does.</summary>
    [Collection("game")]
    public class RoundRules
    {
        readonly GameFixture g;

        public RoundRules(GameFixture g)
        {
            this.g = g;
        }

        [Fact]
        public void A_reset_with_bombs_left_puts_the_pearls_back_and_the_round_goes_on()
        {
            g.Run(() =>
            {
                GameStatePlay play = g.Round(1, 1);
                Player player = Field<Player>(play, "player");
                Pearl pearl = Field<PearlManager>(play, "pearlManager").Pearls.Single();
                // The start position is saved before the blast so the reset can be checked against
                // it.
                Vector2 start = pearl._circleBody.Position;
                g.Blast();
                // X is pressed after the blast while bombs are still left, which starts the reset
                // rather than ending the round.
                g.Press(Keys.X);
                g.Seconds(2);
                Assert.False(Globals.gameOver);
                Assert.Equal(start, pearl._circleBody.Position);
                Assert.False(pearl.Explode);
                g.Press(Keys.B);
                Assert.True(player.bomb.Active, "B gets one of the 9 bombs left");
            });
        }

        [Fact]
        public void Potting_every_pearl_without_a_reset_adds_the_PerlMania_bonus_also_after_a_won_round()
        {
            g.Run(() =>
            {
                // Round 1-1 is won first, so the bonus is checked on a round played straight after
                // a won round.
                g.Round(1, 1);
                g.Blast();
                g.Until(() => Globals.winner, 10, "the first round won");
                // S1_L5: a pearl each side of the centre, each facing its goal.
                g.Round(1, 5);
                g.Blast();
                g.Until(() => Globals.gameFinished, 10, "both potted");
                g.Seconds(1);
                // One second after both pearls are potted the win has not been flagged yet.
                Assert.False(Globals.winner, "the bonus plays before the win");
                g.Until(() => Globals.winner, 8, "won");
                // The expected 520 is written as 500 for the bonus plus 10 for each of the two
                // pearls.
                Assert.Equal(500 + 2 * 10, Globals.Score);
            });
        }

        [Fact]
        public void Winning_round_ten_unlocks_the_next_stage_and_keeps_a_better_saved_score()
        {
            g.Run(() =>
            {
                // The grid is indexed [stage - 1, round - 1], so round 1-10 is [0, 9] and round
                // 2-1 is [1, 0].
                LevelData[,] rounds = ProfileSignIn.Players[0].saveData.StageData;
                // 999 is higher than the 50 set below, so the saved score must stay 999.
                rounds[0, 9].Score = 999;
                // Stage 2 is locked again so that its unlock can be seen to come from this win.
                rounds[1, 0].Unlocked = false;
                Player player = Field<Player>(g.Round(1, 10), "player");
                Globals.Score = 50;
                // The win box is switched on directly, without playing the round.
                player.winScreen.Active = true;
                g.Press(Keys.A);
                g.Until<LevelSelect>();
                Assert.True(rounds[1, 0].Unlocked);
                Assert.Equal(999, rounds[0, 9].Score);
            });
        }

        [Fact]
        public void Yes_on_the_win_box_plays_the_next_round_against_its_target()
        {
            g.Run(() =>
            {
                // A new Player gives slot 0 fresh save data, so the unlock of [0, 3] can only come
                // from this win.
                ProfileSignIn.Players[0] = new Player(PlayerIndex.One);
                GameStatePlay play = g.Round(1, 3);
                Player player = Field<Player>(play, "player");
                player.winScreen.Active = true;
                // Right and then A picks the yes answer on the win box.
                g.Press(Keys.Right);
                g.Press(Keys.A);
                // A new GameStatePlay instance means the next round was really loaded.
                Assert.NotSame(play, g.Until<GameStatePlay>());
                Assert.Equal((1, 4), (Globals.currentStage, Globals.currentRound));
                Assert.True(ProfileSignIn.Players[0].saveData.StageData[0, 3].Unlocked);
                // 160 is the target score the test expects for round 1-4.
                Assert.Equal(160, Globals.topScore);
            });
        }

        [Fact]
        public void Winning_the_last_round_completes_the_game_and_its_credits_lead_to_the_title()
        {
            g.Run(() =>
            {
                // Round 5-10 is the last one, saved at [4, 9].
                Player player = Field<Player>(g.Round(5, 10), "player");
                Globals.Score = 50;
                player.winScreen.Active = true;
                g.Press(Keys.A);
                g.Until<Credits>();
                Assert.True(ProfileSignIn.Players[0].saveData.GameComplete);
                Assert.Equal(50, ProfileSignIn.Players[0].saveData.StageData[4, 9].Score);
                // Enter leaves the credits.
                g.Press(Keys.Enter);
                g.Until<TitleScreen>();
            });
        }
    }

    /// <summary>Reading a save back.</summary>
    [Collection("game")]
    public class SaveRules
    {
        readonly GameFixture g;

        public SaveRules(GameFixture g)
        {
            this.g = g;
        }

        [Fact]
        public void A_damaged_save_turns_on_the_warning_and_what_follows_the_damage_keeps_its_default()
        {
            g.Run(() =>
            {
                Directory.CreateDirectory(Path.GetDirectoryName(g.SaveFile));
                // The value "x" cannot be read as a number, so the save is damaged at S1_L2, while
                // S1_L1 comes before the damage and S1_L3 after it.
                File.WriteAllText(g.SaveFile, "<?xml version=\"1.0\"?> \r<PlayerSaveData> \r<S1_L1Score>55</S1_L1Score> \r" +
                    "<S1_L2Score>x</S1_L2Score> \r<S1_L3Score>77</S1_L3Score> \r</PlayerSaveData>");
                Player player = new Player(PlayerIndex.One);
                Globals.memoryCard.StartLoadPlayerDataThread(player, "PerlMania", "SaveData.sav");
                g.Until(() => player.saveData.loaded, 3, "loaded");
                // The file is deleted before the asserts, so other tests in the collection do not
                // read it even if an assert fails.
                g.DeleteSave();
                // The private static NoSave flag of MemoryCard is read by reflection.
                Assert.True((bool)typeof(MemoryCard).GetField("NoSave", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null));
                Assert.Equal(55, player.saveData.StageData[0, 0].Score);
                // S1_L3 holds 77 in the file, but it comes after the damage, so it keeps the
                // default of 0.
                Assert.Equal(0, player.saveData.StageData[0, 2].Score);
            });
        }
    }

    /// <summary>Walls, as a blast meets them.</summary>
    [Collection("game")]
    public class WallRules
    {
        readonly GameFixture g;

        public WallRules(GameFixture g)
        {
            this.g = g;
        }

        [Fact]
        public void A_wall_a_blasted_pearl_hits_stays_where_the_level_put_it()
        {
            g.Run(() =>
            {
                // S1_L6: a wall end-on at x 1010; the blast comes from its left.
                GameStatePlay play = g.Round(1, 6);
                Player player = Field<Player>(play, "player");
                Wall wall = Field<LevelManager>(play, "levelManager").levelObjects.OfType<Wall>().Single();
                Pearl pearl = Field<PearlManager>(play, "pearlManager").Pearls[0];
                // The pearl is put at (760, 360), on the wall's row and to the left of the wall.
                Put(pearl, new Vector2(760, 360));
                g.Press(Keys.B);
                g.Press(Keys.B);
                // The bomb is set at (680, 360), 80 units left of the pearl, so the blast pushes
                // the pearl right toward the wall at x 1010.
                player.bomb.Position = new Vector2(680, 360);
                g.Press(Keys.B);
                g.Until(() => pearl.WallCollisions > 0, 2, "the pearl hit the wall");
                // Half a second more gives the wall time to show any shift after the hit.
                g.Seconds(0.5);
                // The wall's private physics body must still be at the level's position.
                Assert.Equal(new Vector2(1010, 360), Field<Body>(wall, "_rectangleBody").Position);
            });
        }

        [Fact]
        public void A_pearl_at_rest_against_a_boosting_wall_gets_no_push()
        {
            g.Run(() =>
            {
                // S3_L1: a boosting wall at (200, 360).
                GameStatePlay play = g.Round(3, 1);
                Wall wall = Field<LevelManager>(play, "levelManager").levelObjects.OfType<Wall>().Single();
                Pearl pearl = Field<PearlManager>(play, "pearlManager").Pearls[0];
                // The pearl is set 40 units right of the wall and is not moving.
                Put(pearl, wall.Position + new Vector2(40, 0));
                g.Seconds(0.2);
                // A NaN X position would show that the wall's push was worked out from a pearl
                // with no speed.
                Assert.False(float.IsNaN(pearl._circleBody.Position.X), "no NaN push from a pearl that was not moving");
            });
        }
    }
}
