/*
 * Plays the game through xUnit, one test per player action, each test body handed to the shared
 * GameFixture with Run so that it runs on the fixture's GL thread against the one Game1 built at
 * start. Tests drive the game by tapping keys for a frame (Press), stepping frames in real time
 * (Seconds) or stepping until a condition holds (Until), and they read private game state by
 * reflection through Field. Because every test shares that game and its static Globals and
 * ProfileSignIn, a test first puts the game where it needs it, with Go, Menu, LevelSelect, Round
 * or FreshProfile, or by setting flags and save data directly.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SaveDataExtension;
using Xunit;
using static PearlMania.Tests.GameFixture;

namespace PearlMania.Tests
{
    /// <summary>One test for each thing a player does, played through the keys where the game has them.</summary>
    [Collection("game")]
    public class JobTests
    {
        /// <summary>
        /// The one fixture of the "game" collection; xUnit hands the same instance to every test
        /// here.
        /// </summary>
        readonly GameFixture g;

        public JobTests(GameFixture g)
        {
            this.g = g;
        }

        [Fact]
        public void Loading_builds_the_menu_level_and_reaches_the_title()
        {
            // Run blocks until the body has finished on the game thread, clears any held keys, and
            // rethrows the body's failure here so xUnit reports it.
            g.Run(() =>
            {
                Assert.NotNull(g.FirstTitle);
                // The menu level has four goals and four pearls; the theory below uses goals 0 to
                // 3 as the menu's four choices.
                Assert.Equal(4, GameData.levelManager.levelObjects.OfType<Goals>().Count());
                Assert.Equal(4, GameData.pearlManager.Pearls.Count);
            });
        }

        [Fact]
        public void Title_confirm_creates_the_save_and_opens_the_main_menu()
        {
            g.Run(() =>
            {
                // With the save removed, the file existing afterwards shows that the title confirm
                // wrote it under SaveDir/PerlMania.
                g.DeleteSave();
                g.Go(new TitleScreen());
                g.Press(Keys.Enter);
                g.Until<MainMenu>();
                Assert.True(File.Exists(g.SaveFile));
            });
        }

        [Fact]
        public void Title_B_opens_the_credits_and_Enter_leaves_them_for_the_title()
        {
            g.Run(() =>
            {
                // Globals outlive each test, so this flag is set before the credits are opened.
                Globals.PlayCreditsWhenGameComplete = false;
                g.Go(new TitleScreen());
                g.Press(Keys.B);
                g.Until<Credits>();
                g.Press(Keys.Enter);
                g.Until<TitleScreen>();
            });
        }

        /// <summary>
        /// Each goal index is paired with the screen that a pearl held in that goal opens.
        /// </summary>
        [Theory]
        [InlineData(0, typeof(Options))]
        [InlineData(1, typeof(Credits))]
        [InlineData(2, typeof(LevelSelect))]
        [InlineData(3, typeof(Awards))]
        public void A_pearl_kept_three_seconds_in_a_menu_goal_opens_its_screen(int goal, Type screen)
        {
            g.Run(() =>
            {
                g.Menu();
                LevelObject target = GameData.levelManager.levelObjects[goal];
                // A goal's ObjType, less greenFinish, is the ObjType of the pearl that belongs in
                // it.
                Pearl pearl = GameData.pearlManager.Pearls.Single(p => p.ObjType == target.ObjType - (int)ObjectType.greenFinish);
                // The menu bomb is armed: B places it, B sets it off (away from the pearls, so goals count
                // without the blast scattering them).
                GameData.player.bomb.Position = OffBoard;
                g.Press(Keys.B);
                g.Press(Keys.B);
                // Ten units right of the goal's centre and at rest; the 6 s allowed below is twice
                // the three seconds the goal needs.
                Put(pearl, target.Position + new Vector2(10, 0));
                g.Until(() => screen.IsInstanceOfType(g.Top), 6, screen.Name);
            });
        }

        [Fact]
        public void Delete_in_the_main_menu_goes_back_to_the_title()
        {
            g.Run(() =>
            {
                g.Menu();
                // The trail count before leaving must match the count after coming back, so
                // returning to the menu does not pile up more PerlMoveParticle components.
                int trails = g.Game.Components.OfType<PerlMoveParticle>().Count();
                g.Press(Keys.Delete);
                g.Until<TitleScreen>();
                // Coming back makes the menu pearls ready again, in place of their trails.
                g.Menu();
                Assert.Equal(trails, g.Game.Components.OfType<PerlMoveParticle>().Count());
            });
        }

        [Fact]
        public void Level_select_keeps_off_locked_rounds_and_A_starts_the_chosen_one()
        {
            g.Run(() =>
            {
                // StageData is 0-based, so [0, 1] is stage 1, round 2, the round the keys below
                // choose and that Globals then holds as (1, 2).
                ProfileSignIn.Players[0] = new Player(PlayerIndex.One);
                ProfileSignIn.Players[0].saveData.StageData[0, 1].Unlocked = true;
                LevelSelect select = g.LevelSelect();
                // The preview holds the round drawn on its floor, not only the black it is cleared to.
                Color[] middle = new Color[1];
                // Reads the preview's middle pixel, (640, 360), from the private render target.
                Field<Texture2D>(select, "levelTexture").GetData(0, new Rectangle(640, 360, 1, 1), middle, 0, 1);
                Assert.NotEqual(Color.Black, middle[0]);
                g.Press(Keys.Down);
                g.Press(Keys.Down);
                g.Press(Keys.Right);
                g.Press(Keys.A);
                GameStatePlay play = g.Until<GameStatePlay>();
                Assert.Equal((1, 2), (Globals.currentStage, Globals.currentRound));
                // S1_L2 holds one purple pearl, S1_L1 a green one.
                Assert.Equal((int)ObjectType.purplePearl, Field<PearlManager>(play, "pearlManager").Pearls.Single().ObjType);
            });
        }

        [Fact]
        public void A_blast_pots_the_pearl_and_the_win_is_recorded_unlocks_the_next_round_and_saves()
        {
            g.Run(() =>
            {
                // A new profile, so only the first round's result is in the save that follows.
                g.FreshProfile();
                g.LevelSelect();
                // LevelSelect left the cursor on stage 1, round 1, so A starts that round.
                g.Press(Keys.A);
                GameStatePlay play = g.Until<GameStatePlay>();
                Player player = Field<Player>(play, "player");
                Pearl pearl = Field<PearlManager>(play, "pearlManager").Pearls.Single();
                float startX = pearl._circleBody.Position.X;
                // One of the ten bombs is spent, so the counter string reads "9".
                g.Blast();
                Assert.Equal("9", Globals.NumberOfBombsString);
                g.Seconds(0.3);
                // Within 0.3 s the pearl has gone more than 20 units right of where it started.
                Assert.True(pearl._circleBody.Position.X > startX + 20, "the blast from the centre sends the pearl right");

                g.Until(() => Globals.winner, 10, "won");
                // Winning the round scores 10, and the score string follows it.
                Assert.Equal(10, Globals.Score);
                Assert.Equal("10", Globals.ScoreString);
                g.Seconds(1.5);
                // Guide.IsTrialMode starts true, so after the win a buy prompt comes before the
                // win box: the first A passes the prompt, the second leaves the box for level
                // select.
                Assert.False(player.winScreen.Active, "a trial shows the buy prompt first");
                g.Press(Keys.A);
                g.Until(() => player.winScreen.Active, 2, "win box up");
                g.Press(Keys.A);
                g.Until<LevelSelect>();

                // [0, 0] holds the won round's score; [0, 1], the next round, is now unlocked.
                LevelData[,] rounds = ProfileSignIn.Players[0].saveData.StageData;
                Assert.Equal(10, rounds[0, 0].Score);
                Assert.True(rounds[0, 1].Unlocked);
                // The save is written off the game thread, so the file is polled for up to 3 s
                // before its XML is checked.
                g.Until(() => File.ReadAllText(g.SaveFile).Contains("<S1_L2Unlocked>1</S1_L2Unlocked>"), 3, "saved");
                Assert.Contains("<S1_L1Score>10</S1_L1Score>", File.ReadAllText(g.SaveFile));
            });
        }

        [Fact]
        public void Enter_pauses_and_resumes_and_the_quit_box_leads_to_level_select()
        {
            g.Run(() =>
            {
                // Round starts stage 1, round 1 directly, past level select.
                GameStatePlay play = g.Round(1, 1);
                Player player = Field<Player>(play, "player");
                Pearl pearl = Field<PearlManager>(play, "pearlManager").Pearls.Single();
                Vector2 start = pearl._circleBody.Position;
                g.Blast();
                // Waiting until the pearl moves means the paused check below tests a pearl that
                // would otherwise still be rolling.
                g.Until(() => pearl._circleBody.Position != start, 2, "the blast moves the pearl");
                g.Press(Keys.Enter);
                Assert.True(player.Paused);
                Vector2 paused = pearl._circleBody.Position;
                g.Seconds(0.5);
                // Half a second of paused frames leaves the pearl exactly where it stopped.
                Assert.Equal(paused, pearl._circleBody.Position);
                g.Press(Keys.Enter);
                Assert.False(player.Paused);
                g.Seconds(0.1);
                // Once resumed, the pearl moves again within 0.1 s.
                Assert.NotEqual(paused, pearl._circleBody.Position);
                // Enter pauses again; the two A taps then lead through the quit box to level
                // select.
                g.Press(Keys.Enter);
                g.Press(Keys.A);
                g.Press(Keys.A);
                g.Until<LevelSelect>();
            });
        }

        [Fact]
        public void Out_of_bombs_a_reset_is_game_over_and_Yes_restarts_the_round()
        {
            g.Run(() =>
            {
                // A new player's first round, so the tutorial runs.
                ProfileSignIn.Players[0] = new Player(PlayerIndex.One);
                // A new Player's profile, so starting the round brings the tutorial, as the
                // assertion checks.
                GameStatePlay play = g.Round(1, 1);
                Player player = Field<Player>(play, "player");
                Assert.NotNull(Field<TutorialMode>(play, "tutorialMode"));
                // With one bomb left, Blast spends the last, and the reset on X with none left
                // sets gameOver.
                Globals.NumberOfBombs = 1;
                g.Blast();
                g.Press(Keys.X);
                Assert.True(Globals.gameOver);
                g.Press(Keys.A);
                g.Until(() => player.gameOverScreen.Active, 3, "game over box up");
                g.Press(Keys.Right);
                // The profile no longer calls for the tutorial when the round starts again.
                ProfileSignIn.Players[0].saveData.StageData[0, 1].Unlocked = true;
                // A on the game over box restarts the round with the profile changed above.
                g.Press(Keys.A);

                // The restart puts a new Player in the screen and no tutorial, with ten bombs and
                // the one pearl ready again.
                Assert.NotSame(player, Field<Player>(play, "player"));
                Assert.Null(Field<TutorialMode>(play, "tutorialMode"));
                Assert.False(Globals.gameOver);
                Assert.Equal(10, Globals.NumberOfBombs);
                Assert.Equal(1, Globals.NumberOfPerls);
                Pearl pearl = Field<PearlManager>(play, "pearlManager").Pearls.Single();
                Assert.True(pearl.Active && !pearl.Explode);
            });
        }

        [Fact]
        public void Title_confirm_loads_the_save_a_won_round_left()
        {
            g.Run(() =>
            {
                // A won round as the win box leaves it: the score recorded, the next round
                // unlocked, the profile saved.
                g.FreshProfile();
                LevelData[,] rounds = ProfileSignIn.Players[0].saveData.StageData;
                rounds[0, 0].Score = 10;
                rounds[0, 0].playerName = "Ann";
                rounds[0, 1].Unlocked = true;
                // Saved under the same container and file names that SaveFile combines, so the
                // poll below watches the file this save writes.
                Globals.memoryCard.StartSavePlayerDataThread(ProfileSignIn.Players[0], "PerlMania", "SaveData.sav");
                g.Until(() => File.ReadAllText(g.SaveFile).Contains("<S1_L2Unlocked>1</S1_L2Unlocked>"), 3, "saved");

                g.Go(new TitleScreen());
                // Opening the title leaves round 2 locked in memory, so finding it unlocked after
                // the confirm shows it came from the file.
                Assert.False(ProfileSignIn.Players[0].saveData.StageData[0, 1].Unlocked, "the title starts a fresh profile");
                g.Press(Keys.Enter);
                g.Until<MainMenu>();
                LevelData round = ProfileSignIn.Players[0].saveData.StageData[0, 0];
                // The score and name set above come back from the file.
                Assert.Equal((10, "Ann"), (round.Score, round.playerName));
                Assert.True(ProfileSignIn.Players[0].saveData.StageData[0, 1].Unlocked);
            });
        }

        [Fact]
        public void Awards_tick_a_won_award_and_A_goes_back()
        {
            g.Run(() =>
            {
                // Works on whatever profile is loaded; only this award flag is changed.
                PlayerSaveData save = ProfileSignIn.Players[0].saveData;
                save.fiveBouncesInGoalUnlocked = false;
                Awards awards = g.Go(new Awards());
                // Right of the first award plate, where its tick goes.
                Color without = g.Pixel(awards, 1045, 100);
                save.fiveBouncesInGoalUnlocked = true;
                Assert.NotEqual(without, g.Pixel(awards, 1045, 100));
                g.Press(Keys.A);
                g.Until<MainMenu>();
            });
        }

        [Fact]
        public void Options_rows_toggle_and_the_locked_rows_wait_for_the_save()
        {
            g.Run(() =>
            {
                PlayerSaveData save = ProfileSignIn.Players[0].saveData;
                // Both locked, so the last two rows must not change on A.
                save.mexicanUnlocked = save.ConseptUnlocked = false;
                Options options = g.Go(new Options());
                // The six Options rows in their top-to-bottom order, each read as a bool.
                Func<bool>[] rows =
                {
                    () => Globals.tutorialOn, () => Globals.muteSFX, () => Globals.muteAudio, () => Globals.randomOn,
                    () => Globals.mexicanActive, () => Field<bool>(options, "conceptArtOn")
                };
                for (int row = 0; row < rows.Length; row++)
                {
                    bool before = rows[row]();
                    g.Press(Keys.A);
                    // Rows 0 to 3 flip on A, while the locked rows 4 and 5 stay put; the second A
                    // brings each back.
                    Assert.Equal(row < 4 ? !before : before, rows[row]());
                    g.Press(Keys.A);
                    Assert.Equal(before, rows[row]());
                    g.Press(Keys.Down);
                }

                // Now unlocked, the Up and A that follow open the concept book, row 5.
                save.mexicanUnlocked = save.ConseptUnlocked = true;
                g.Press(Keys.Up);
                g.Press(Keys.A);
                Assert.True(rows[5](), "the concept book opens");
                g.Press(Keys.B);
                Assert.False(rows[5](), "B closes the book");
                // Up to row 4, which now flips on A like the others.
                g.Press(Keys.Up);
                g.Press(Keys.A);
                Assert.True(Globals.mexicanActive);
                g.Press(Keys.A);
                Assert.False(Globals.mexicanActive);
                g.Press(Keys.B);
                g.Until<MainMenu>();
            });
        }

        [Fact]
        public void The_tutorial_steps_follow_the_player()
        {
            g.Run(() =>
            {
                ProfileSignIn.Players[0] = new Player(PlayerIndex.One);
                GameStatePlay play = g.Round(1, 1);
                Player player = Field<Player>(play, "player");
                TutorialMode tutorial = Field<TutorialMode>(play, "tutorialMode");
                // Waits up to 3 s for the tutorial's private step to reach the given one.
                void Shows(tutorialState step)
                {
                    g.Until(() => Field<tutorialState>(tutorial, "tState") == step, 3, step.ToString());
                }

                Shows(tutorialState.Selection);
                g.Press(Keys.A);
                Shows(tutorialState.movement);
                // Enter pauses the round while the helper shows, and the second Enter resumes it.
                g.Press(Keys.Enter);
                Assert.True(player.Paused, "keys still reach the round while a helper shows");
                g.Press(Keys.Enter);
                // Holding Right for 0.2 s moves the player, which moves the tutorial on to its
                // zoom step.
                g.Hold(Keys.Right, 0.2);
                Shows(tutorialState.zoom);
                g.Press(Keys.Z);
                Shows(tutorialState.bomb);
                g.Press(Keys.B);
                Shows(tutorialState.arm);
                g.Press(Keys.B);
                Shows(tutorialState.explode);
                g.Press(Keys.B);
                Shows(tutorialState.reset);
                g.Press(Keys.X);
                Shows(tutorialState.none);
            });
        }

        [Fact]
        public void In_a_trial_the_buy_now_logo_shows_and_Delete_shows_the_sign_in_message_for_three_seconds()
        {
            g.Run(() =>
            {
                LevelSelect select = g.LevelSelect();
                // The logo is centred at (200, 460); (200, 520) is below the sign-in message.
                Color shown = g.Pixel(select, 200, 520);
                Globals.trialMode.Active = false;
                Assert.NotEqual(shown, g.Pixel(select, 200, 520));
                Globals.trialMode.Active = true;

                // The message is drawn from (0, 260) to (600, 460).
                Color without = g.Pixel(select, 500, 300);
                g.Press(Keys.Delete);
                Assert.NotEqual(without, g.Pixel(select, 500, 300));
                // Just past the message's three seconds, the spot is back to what it was before
                // Delete.
                g.Seconds(3.1);
                Assert.Equal(without, g.Pixel(select, 500, 300));
            });
        }
    }
}
