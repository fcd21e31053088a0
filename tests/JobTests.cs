/*
 * Plays the game end to end through the host's commands, one fresh GameRun per test, and checks
 * the scene, labels, GameDataHolder, saved preferences, what the play services recorded and the
 * console. StartGame and PlayGame carry a run from the menu into a game and from a game to its
 * result screen; the waits between commands let scene changes finish before the next click. Some
 * tests set UnityEngine.Random.seed just before a game starts so its tower and tune repeat.
 */
using System.Collections.Generic;
using Calnevan.HitTower.Data;
using Calnevan.Social;
using Calnevan.Sound;
using mygame;
using UnityEngine;
using Xunit;

namespace Calnevan.HitTower.Tests
{
	/// <summary>
	/// One test a job, through the host's scenes and commands.
	/// </summary>
	public class JobTests
	{
		/// <summary>
		/// In the order of the Difficulty values 1 to 5, as the difficulty test checks; the names
		/// also build button and controller object names.
		/// </summary>
		private static readonly string[] DIFFICULTIES = { "Easy", "Normal", "Hard", "Hell", "Ghost" };
		/// <summary>
		/// A difficulty at index d uses the first d + 2 of these: Easy two, Ghost all six.
		/// </summary>
		private static readonly string[] COLORS = { "Red", "Blue", "Yellow", "Green", "Orange", "Purple" };

		private static void StartGame(GameRun run, string difficulty)
		{
			run.Do("click PlayButton", "wait 1.2", "click " + difficulty + "Button", "wait 1.2");
		}

		/// <summary>
		/// Right taps, then a wrong one, then on to the result screen.
		/// </summary>
		private static void PlayGame(GameRun run, int score)
		{
			// With score 0 only the wrong tap is made, which still ends the game; the 2.2 second
			// wait reaches the result screen.
			for (int i = 0; i < score; i++)
			{
				run.TapRight();
			}
			run.TapWrong();
			run.Do("wait 2.2");
		}

		[Fact]
		public void StartShowsTheLoadingLabelLoadsTheDefinitionsAndHandsAFreshSaveToTheTutorial()
		{
			// Without settling, the first 0.02 seconds show the loading label with definitions
			// already loaded; a fresh save with the tutorial unfinished then lands on the
			// tutorial's first stage, not the menu.
			using (GameRun run = new GameRun(tutorialFinished: false, settle: false))
			{
				UILabel loading = run.Find("LoadingLabel").GetComponent<UILabel>();
				run.Do("wait 0.02");
				Assert.Equal("加载中", loading.text);
				Assert.Equal("leaderboard_hell", LeaderboardDefinitionManager.GetLeaderboardID(Difficulty.HELL));
				Assert.Equal(ScoreOrder.DESCENDING, Calnevan.HitTower.Engine.ScoreRuleDefinitionManager.GetScoreOrder(Difficulty.GHOST));
				Assert.Null(run.Find("InitScene"));
				run.Do("wait 1.2");
				Assert.Null(run.Find("MenuSubScene"));
				Assert.NotNull(run.Find("Stage1").transform.FindChild("ChatBubble1"));
				Assert.NotNull(run.Find("ChatBubble1"));
			}
		}

		[Fact]
		public void TutorialWalksThroughTheDrillAndAWrongTapRebuildsTheTower()
		{
			using (GameRun run = new GameRun(tutorialFinished: false))
			{
				run.Do("click PlayButton");
				Assert.NotNull(run.Find("Stage1"));
				run.Do("tap", "click PlayButton", "click EasyButton", "tap", "tap");
				Assert.NotNull(run.Find("ChatBubble3"));
				// Red fits the bottom block and Blue does not; 1.1 seconds after the wrong tap the
				// tower is rebuilt with Red, Red, Blue, Red at the bottom, ten blocks in all.
				run.Do("tap Button_Red", "tap Button_Blue", "wait 1.1");
				Assert.NotNull(run.Find("ChatBubble3a"));
				Assert.Equal(new List<string> { "Red", "Red", "Blue", "Red" }, run.Tower().GetRange(0, 4));
				Assert.Equal(10, run.Tower().Count);

				run.Do("tap");
				// Tapping the four colours in tower order clears the drill and brings up the
				// fourth bubble.
				foreach (string color in new[] { "Red", "Red", "Blue", "Red" })
				{
					run.Do("tap Button_" + color);
				}
				Assert.NotNull(run.Find("ChatBubble4"));
				// Seven taps pass bubbles 4 to 10; the tutorial flag turns true only after the
				// last wait, when the menu replaces the tutorial.
				for (int bubble = 4; bubble <= 10; bubble++)
				{
					Assert.False(GameDataHolder.GetInstance().IsTutorialFinished);
					run.Do("tap");
				}
				run.Do("wait 1.2");
				Assert.True(GameDataHolder.GetInstance().IsTutorialFinished);
				Assert.NotNull(run.Find("MenuSubScene"));
				Assert.Null(run.Find("TutorialSubScene"));
			}
		}

		[Fact]
		public void EachDifficultyStartsTheGameWithItsControllerAndColors()
		{
			using (GameRun run = new GameRun())
			{
				for (int d = 0; d < DIFFICULTIES.Length; d++)
				{
					// Example: d = 2 starts Hard, expects Difficulty 3, only InputController_Hard
					// present, and colours drawn from Red, Blue, Yellow and Green.
					StartGame(run, DIFFICULTIES[d]);
					Assert.Equal((Difficulty) (d + 1), GameDataHolder.GetInstance().GameDifficulty);
					foreach (string other in DIFFICULTIES)
					{
						Assert.Equal(other == DIFFICULTIES[d], run.Find("InputController_" + other) != null);
					}
					Assert.Subset(new HashSet<string>(new List<string>(COLORS).GetRange(0, d + 2)), new HashSet<string>(run.Tower()));
					// Each game is ended and the run sent back to the menu so the next difficulty
					// starts the same way.
					PlayGame(run, 0);
					run.Do("click MenuButton", "wait 1.2");
				}
			}
		}

		[Fact]
		public void RightTapScoresAndLowersTheTowerWrongTapAndTimerEndTheGamePauseStopsTheTimer()
		{
			using (GameRun run = new GameRun())
			{
				StartGame(run, "Easy");
				List<string> tower = run.Tower();
				run.TapRight();
				run.TapRight();
				run.TapRight();
				Assert.Equal("3", run.Text("ScoreLabel"));
				// Each right tap removes the bottom block and the rest move down: after three taps
				// the old blocks 3 to 7 are the new 0 to 4.
				Assert.Equal(tower.GetRange(3, 5), run.Tower().GetRange(0, 5));
				Assert.Equal(8, run.Tower().Count);

				Transform bar = run.Find("bar").transform;
				run.Do("pause");
				// The timer is read off the bar's y: unchanged over two paused seconds, lower
				// after resuming.
				float paused = bar.localPosition.y;
				run.Do("wait 2");
				Assert.Equal(paused, bar.localPosition.y);
				run.Do("resume", "wait 0.5");
				Assert.True(bar.localPosition.y < paused);

				run.TapWrong();
				run.Do("wait 2.2");
				Assert.NotNull(run.Find("GameResultSubScene"));
				Assert.Equal(3f, GameDataHolder.GetInstance().GetLastScore(Difficulty.EASY));

				// After a retry only one right tap is made; the game is still on at 3.5 seconds
				// and on the result screen 3 seconds later, ended by the timer.
				run.Do("click RetryButton", "wait 1.2");
				run.TapRight();
				run.Do("wait 3.5");
				Assert.NotNull(run.Find("GameSubScene"));
				run.Do("wait 3");
				Assert.NotNull(run.Find("GameResultSubScene"));
			}
		}

		[Fact]
		public void ResultScreenShowsDifficultyLastAndBestScoreAndRetriesOrReturnsToTheMenu()
		{
			using (GameRun run = new GameRun())
			{
				GameDataHolder.GetInstance().IsGameRated = true;
				StartGame(run, "Hard");
				PlayGame(run, 2);
				// The labels hold the localized difficulty name and the last and best scores; a
				// retry keeps Hard, and a lower second score leaves the best at 2.
				Assert.Equal("困难", run.Text("DifficultyLabel"));
				Assert.Equal("本次得分：2", run.Text("LastGameScoreLabel"));
				Assert.Equal("最高得分：2", run.Text("BestScoreLabel"));

				run.Do("click RetryButton", "wait 1.2");
				Assert.Equal(Difficulty.HARD, GameDataHolder.GetInstance().GameDifficulty);
				PlayGame(run, 1);
				Assert.Equal("本次得分：1", run.Text("LastGameScoreLabel"));
				Assert.Equal("最高得分：2", run.Text("BestScoreLabel"));

				run.Do("click MenuButton", "wait 1.2");
				Assert.NotNull(run.Find("MenuSubScene"));
			}
		}

		[Fact]
		public void RatePopupComesOnTheFourthResultScreenLaterClosesItRateSavesAndOpensTheStore()
		{
			using (GameRun run = new GameRun())
			{
				StartGame(run, "Easy");
				for (int game = 1; game <= 4; game++)
				{
					// The first game is already started, so a no-op wait 0 takes Retry's place;
					// the popup must come on the fourth result screen only.
					run.Do(game > 1 ? "click RetryButton" : "wait 0", "wait 1.2");
					PlayGame(run, 0);
					Assert.Equal(game == 4, run.Find("ratePopup") != null);
				}
				run.Do("click LaterButton", "wait 0.5");
				// Later shrinks the popup to zero scale rather than removing it, so Find still
				// returns it, and the game stays unrated.
				Assert.Equal(Vector3.zero, run.Find("ratePopup").transform.localScale);
				Assert.False(GameDataHolder.GetInstance().IsGameRated);

				// The countdown restarts somewhere from three to five, so at most six more games
				// bring the popup back; the loop stops once it is found.
				for (int game = 0; game < 6 && run.Find("ratePopup") == null; game++)
				{
					run.Do("click RetryButton", "wait 1.2");
					PlayGame(run, 0);
				}
				run.Printed();
				run.Do("click RateButton");
				Assert.True(GameDataHolder.GetInstance().IsGameRated);
				Assert.Contains("[open url] market://details?id=com.calnevan.piyopiyostrike", run.Printed());
			}
		}

		[Fact]
		public void SettingsSwitchesSaveTheirFlagsAndSoundEffectsOffSilencesTheGame()
		{
			using (GameRun run = new GameRun())
			{
				run.Do("click SettingsButton", "wait 1.2");
				Transform musicLabel = run.Find("MusicOnOffButton").transform.FindChild("Label");
				Assert.Equal("ON", musicLabel.GetComponent<UILabel>().text);
				run.Do("slide MusicOnOffButton 0", "slide SoundEffectOnOffButton 0");
				Assert.Equal("OFF", musicLabel.GetComponent<UILabel>().text);
				// Setting the path again drops the cached values, so anything read from
				// PlayerPrefs after this comes from the file, not from unsaved memory.
				PlayerPrefs.FilePath = run.PrefsFile;
				Assert.False(SoundConfiguration.IsMusicEnabled);
				Assert.False(SoundConfiguration.IsSoundEffectEnabled);

				run.Do("click MenuButton", "wait 1.2", "click PlayButton", "wait 1.2");
				run.Printed();
				// The same seed as the music-mode test, where right taps print sound lines, so
				// their absence here comes from the switch.
				UnityEngine.Random.seed = 14;
				run.Do("click EasyButton", "wait 1.2");
				PlayGame(run, 1);
				Assert.DoesNotContain("[sound]", run.Printed());

				run.Do("click MenuButton", "wait 1.2", "click SettingsButton", "wait 1.2", "slide SoundEffectOnOffButton 1");
				Assert.True(SoundConfiguration.IsSoundEffectEnabled);
				Assert.Equal(1f, NGUITools.soundVolume);
			}
		}

		[Fact]
		public void ReportOpensTheMailLinkWithTheEscapedSubject()
		{
			using (GameRun run = new GameRun())
			{
				run.Do("click ReportButton");
				Assert.Contains("[open url] mailto:support@calnevan.example?subject=%e9%97%ae%e9%a2%98%e5%8f%8d%e9%a6%88%20(Android)", run.Printed());
			}
		}

		[Fact]
		public void RankingAndAchievementsShowFromTheMenuWhenSignedInAndNothingSignedOut()
		{
			// Signed out, ranking and achievements print nothing; the second run, signed in, shows
			// the leaderboard with the player's 5 and the unlocked score achievement.
			using (GameRun run = new GameRun())
			{
				StartGame(run, "Easy");
				PlayGame(run, 5);
				run.Do("click MenuButton", "wait 1.2");
				run.Printed();
				run.Do("click RankingButton", "click AchievementButton");
				Assert.Equal(string.Empty, run.Printed());
			}
			using (GameRun run = new GameRun(player: "alice"))
			{
				StartGame(run, "Easy");
				PlayGame(run, 5);
				run.Do("click MenuButton", "wait 1.2");
				run.Printed();
				run.Do("click RankingButton");
				Assert.Contains("[leaderboard leaderboard_easy]\n  alice 5", run.Printed());
				run.Do("click AchievementButton");
				Assert.Contains("achievement_easy_score_5 UNLOCKED", run.Printed());
			}
		}

		[Fact]
		public void SignInAsAnotherPlayerClearsTheSavedAndLoadedData()
		{
			using (GameRun run = new GameRun(player: "alice", beforeStart: () =>
				{
					// Saves are written for a different user ID before start; signing in as
					// another player must wipe them, even the tutorial flag the constructor set.
					GameDataHolder.GetInstance().UserID = "bob";
					GameDataHolder.GetInstance().SetBestScore(Difficulty.EASY, 9);
					GameDataHolder.GetInstance().SaveAchievements(new Dictionary<string, Achievement> { { "achievement_easy_score_5", new Achievement("achievement_easy_score_5") } });
				}))
			{
				Assert.Equal("alice", GameDataHolder.GetInstance().UserID);
				Assert.Equal(string.Empty, PlayerPrefs.GetString("best_scores", string.Empty));
				Assert.Equal(0f, GameDataHolder.GetInstance().GetBestScore(Difficulty.EASY));
				Assert.Empty(GameDataHolder.GetInstance().LoadAchievements());
				Assert.False(GameDataHolder.GetInstance().IsTutorialFinished);
			}
		}

		[Fact]
		public void SyncMergesAchievementsCompletesLocallyUnlockedStepsAndTakesBetterLoadedScores()
		{
			using (GameRun run = new GameRun(player: "alice", beforeStart: () =>
				{
					GameDataHolder data = GameDataHolder.GetInstance();
					data.UserID = "alice";
					data.SetBestScore(Difficulty.EASY, 5);
					data.SetBestScore(Difficulty.NORMAL, 8);
					// Each local achievement disagrees with the server a different way: locked
					// here but unlocked there, unlocked here but locked there, more steps here,
					// fewer steps here.
					Dictionary<string, Achievement> local = new Dictionary<string, Achievement>();
					local["achievement_red_taps_7"] = new Achievement("achievement_red_taps_7") { IsUnlocked = false };
					local["achievement_easy_score_5"] = new Achievement("achievement_easy_score_5") { IsUnlocked = true };
					local["achievement_play_easy_10"] = new Achievement("achievement_play_easy_10") { IsUnlocked = false, CurrentStep = 7 };
					local["achievement_play_easy_3"] = new Achievement("achievement_play_easy_3") { IsUnlocked = false, CurrentStep = 1 };
					data.SaveAchievements(local);
					PlayGameServices.SetServerAchievement("achievement_red_taps_7", true, 0);
					PlayGameServices.SetServerAchievement("achievement_easy_score_5", false, 0);
					PlayGameServices.SetServerAchievement("achievement_play_easy_10", false, 4);
					PlayGameServices.SetServerAchievement("achievement_play_easy_3", false, 2);
					// The server's best for this player beats the local 5 on Easy but not the
					// local 8 on Normal; the other user's 99 is ignored.
					PlayGameServices.SetServerScore("leaderboard_easy", "alice", 12);
					PlayGameServices.SetServerScore("leaderboard_easy", "bob", 99);
					PlayGameServices.SetServerScore("leaderboard_normal", "alice", 3);
				}))
			{
				Dictionary<string, Achievement> local = GameDataHolder.GetInstance().LoadAchievements();
				Dictionary<string, GPGAchievementMetadata> server = new Dictionary<string, GPGAchievementMetadata>();
				foreach (GPGAchievementMetadata one in PlayGameServices.getAllAchievementMetadata())
				{
					server[one.achievementId] = one;
				}
				// Unlocks spread both ways and the higher step count wins on each side: server 4
				// against local 7 gives 7 on the server, local 1 against server 2 gives 2 locally.
				Assert.True(local["achievement_red_taps_7"].IsUnlocked);
				Assert.Equal(GPG_ACHIEVEMENT_STATE.UNLOCKED, server["achievement_easy_score_5"].state);
				Assert.Equal(7, server["achievement_play_easy_10"].completedSteps);
				Assert.Equal(2, local["achievement_play_easy_3"].CurrentStep);

				Assert.Equal(12f, GameDataHolder.GetInstance().GetBestScore(Difficulty.EASY));
				Assert.Equal(8f, GameDataHolder.GetInstance().GetBestScore(Difficulty.NORMAL));
			}
			using (GameRun run = new GameRun(player: "alice", beforeStart: () =>
				{
					GameDataHolder.GetInstance().UserID = "alice";
					GameDataHolder.GetInstance().SaveAchievements(new Dictionary<string, Achievement> { { "achievement_play_easy_3", new Achievement("achievement_play_easy_3") { CurrentStep = 3 } } });
					PlayGameServices.SetServerAchievement("achievement_play_easy_3", false, 1);
				}))
			{
				// A local count of 3 against the server's 1 is pushed to the server.
				Assert.Equal(3, PlayGameServices.getAllAchievementMetadata()[0].completedSteps);
			}
		}

		[Fact]
		public void ResultScreenReportsTheGamesAchievementActions()
		{
			using (GameRun run = new GameRun(player: "alice"))
			{
				StartGame(run, "Easy");
				PlayGame(run, 5);
				// A five-point Easy game unlocks the score-5 achievement but not score-50 and adds
				// one step to the three-game one, locally and on the server.
				Dictionary<string, Achievement> local = GameDataHolder.GetInstance().LoadAchievements();
				Assert.True(local["achievement_easy_score_5"].IsUnlocked);
				Assert.False(local["achievement_easy_score_50"].IsUnlocked);
				Assert.Equal(1, local["achievement_play_easy_3"].CurrentStep);
				Assert.Contains(PlayGameServices.getAllAchievementMetadata(), a => a.achievementId == "achievement_play_easy_3" && a.completedSteps == 1);
			}
		}

		[Fact]
		public void SavedBestScoresAndAchievementsAreReadBackByANewRun()
		{
			string prefsFile;
			using (GameRun run = new GameRun())
			{
				StartGame(run, "Easy");
				PlayGame(run, 3);
				// The same save file goes to a second run, which must read the best score and step
				// count back after a full reset.
				prefsFile = run.PrefsFile;
			}
			using (GameRun run = new GameRun(prefsFile: prefsFile))
			{
				Assert.Equal(3f, GameDataHolder.GetInstance().GetBestScore(Difficulty.EASY));
				Assert.Equal(1, GameDataHolder.GetInstance().LoadAchievements()["achievement_play_easy_3"].CurrentStep);
			}
		}

		[Fact]
		public void ChickOnTheMenuBouncesAndLetsASoundSpriteFloatOff()
		{
			using (GameRun run = new GameRun())
			{
				Transform chick = run.Find("Chick").transform;
				// After 0.1 seconds the chick is above its rest height of -400; 0.8 seconds later
				// it is back, and the sound sprite has faded to alpha 0 inside the checked box.
				run.Do("click Chick", "wait 0.1");
				Assert.True(chick.localPosition.y > -400);
				Transform sound = chick.FindChild("ChickSound");
				run.Do("wait 0.8");
				Assert.Equal(-400, chick.localPosition.y);
				Assert.Equal(0f, sound.GetComponent<UISprite>().alpha);
				Assert.InRange(sound.localPosition.y, 250f, 350f);
				Assert.InRange(sound.localPosition.x, 350f, 500f);
			}
		}

		[Fact]
		public void MusicModePlaysTheTunesChordsAtTheirPitchesOnRightTaps()
		{
			using (GameRun run = new GameRun())
			{
				run.Do("click PlayButton", "wait 1.2");
				// The output is cleared before each tap, so each entry holds just that tap's
				// notes.
				UnityEngine.Random.seed = 14;
				run.Do("click EasyButton", "wait 1.2");
				List<string> chords = new List<string>();
				for (int i = 0; i < 8; i++)
				{
					run.Printed();
					run.TapRight();
					chords.Add(run.Printed());
				}
				// Each checked chord is three notes printed in a row at full volume; only the
				// first, seventh and eighth taps are checked.
				Assert.Contains("[sound] note pitch 1.26 volume 1\n[sound] note pitch 1.587 volume 1\n[sound] note pitch 1.888 volume 1", chords[0]);
				Assert.Contains("[sound] note pitch 1.414 volume 1\n[sound] note pitch 1.782 volume 1\n[sound] note pitch 2.119 volume 1", chords[6]);
				Assert.Contains("[sound] note pitch 1.122 volume 1\n[sound] note pitch 1.414 volume 1\n[sound] note pitch 1.682 volume 1", chords[7]);
			}
		}
	}
}
