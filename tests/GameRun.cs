/*
 * Starts the game the way the host does, inside one test process, and tears it down afterwards.
 * The constructor empties the singletons and definition tables the game keeps in statics, resets
 * the player and the play services, fixes the sound volume and random seed, and points PlayerPrefs
 * at a save file of its own before GameSetup.Start runs. Tests then drive the game through Do,
 * read its output through Printed, and inspect the scene through Find, Text and Tower. Parallel
 * tests are turned off because every run shares those statics and the console.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Calnevan.Events;
using Calnevan.HitTower.Engine;
using Calnevan.HitTower.Host;
using Calnevan.Social;
using mygame;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Calnevan.HitTower.Tests
{
	/// <summary>
	/// One run of the game as the host starts it, on a save file of its own, with the console captured.
	/// The game keeps singletons and definition tables in statics, which a new process would start
	/// without: they are cleared here.
	/// </summary>
	public sealed class GameRun : IDisposable
	{
		/// <summary>
		/// Captured once, before any run redirects the console, so Dispose can put the real one
		/// back.
		/// </summary>
		private static readonly TextWriter s_Console = Console.Out;
		public readonly StringWriter Output = new StringWriter();
		public readonly string PrefsFile;

		public GameRun(bool tutorialFinished = true, string player = null, string prefsFile = null, Action beforeStart = null, bool settle = true)
		{
			ClearStatic(typeof(GameDataHolder), "s_Instance");
			ClearStatic(typeof(MultiGameServices), "s_Instance");
			ClearStatic(typeof(AchievementDefinitionManager), "s_AchievementGroupTable");
			ClearStatic(typeof(AchievementDefinitionManager), "s_AchievementTypeTable");
			ClearStatic(typeof(AchievementDefinitionManager), "s_NumberOfStepsTable");
			((System.Collections.IDictionary) Static(typeof(ScoreRuleDefinitionManager), "s_ScoreRuleDefinitionTable")).Clear();
			((System.Collections.IDictionary) Static(typeof(EventHub), "s_ListenerTable")).Clear();
			Player.Reset();
			PlayGameServices.Reset(player);
			NGUITools.soundVolume = 1f;
			UnityEngine.Random.seed = 1;
			// Each run gets a new temporary file unless a test passes one in to read back an
			// earlier run's saves; setting FilePath drops the cached values, so the next read
			// loads this file.
			PrefsFile = prefsFile ?? Path.Combine(Path.GetTempPath(), "hittower-test-" + Guid.NewGuid() + ".json");
			PlayerPrefs.FilePath = PrefsFile;
			if (tutorialFinished)
			{
				GameDataHolder.GetInstance().IsTutorialFinished = true;
			}
			// Runs after the reset but before output is captured and the game starts, so a test
			// can seed saves and server data for start-up to read.
			if (beforeStart != null)
			{
				beforeStart();
			}
			Console.SetOut(Output);
			GameSetup.Start();
			if (settle)
			{
				// Lets start-up settle before the test's first command; tests that look at the
				// loading phase pass settle: false.
				Do("wait 1.2");
			}
		}

		private static object Static(Type type, string field)
		{
			return type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		}

		private static void ClearStatic(Type type, string field)
		{
			type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		}

		public void Do(params string[] commands)
		{
			foreach (string command in commands)
			{
				Commands.Execute(command);
			}
		}

		/// <summary>
		/// What the commands printed since the last call.
		/// </summary>
		public string Printed()
		{
			string text = Output.ToString();
			// Emptying the writer's buffer is what limits the next call to newer output.
			Output.GetStringBuilder().Clear();
			return text;
		}

		public GameObject Find(string name)
		{
			// Breadth-first from the roots; an inactive child is never queued, so nothing under it
			// is found.
			List<GameObject> open = new List<GameObject>(Player.Roots);
			while (open.Count > 0)
			{
				GameObject go = open[0];
				open.RemoveAt(0);
				if (go.activeSelf && go.name == name)
				{
					return go;
				}
				foreach (Transform child in go.transform)
				{
					if (child.gameObject.activeSelf)
					{
						open.Add(child.gameObject);
					}
				}
			}
			return null;
		}

		public string Text(string label)
		{
			return Find(label).GetComponent<UILabel>().text;
		}

		/// <summary>
		/// The colours of the blocks standing in the tower, bottom first.
		/// </summary>
		public List<string> Tower()
		{
			List<GameObject> blocks = new List<GameObject>();
			GameObject tower = Find("GameSubScene") ?? Find("Stage3");
			foreach (Transform child in tower.transform)
			{
				// Only active blocks at x 0 count as standing; sorting by y then puts the bottom
				// block first.
				if (child.gameObject.activeSelf && child.name == "Block" && child.localPosition.x == 0)
				{
					blocks.Add(child.gameObject);
				}
			}
			blocks.Sort((a, b) => a.transform.localPosition.y.CompareTo(b.transform.localPosition.y));
			// The colour is the sprite name minus its first five characters, which matches the
			// Button_ names.
			return blocks.ConvertAll(b => b.transform.FindChild("BaseColor").GetComponent<UISprite>().spriteName.Substring(5));
		}

		public void TapRight()
		{
			Do("tap Button_" + Tower()[0]);
		}

		public void TapWrong()
		{
			// The parent of the first collider holds the colour buttons; the first one not named
			// for the bottom block's colour is tapped, so this needs the game scene.
			foreach (Transform button in Find("GameSubScene").GetComponentInChildren<BoxCollider2D>().transform.parent)
			{
				if (button.name != "Button_" + Tower()[0])
				{
					Do("tap " + button.name);
					return;
				}
			}
		}

		public void Dispose()
		{
			// The console is restored before the assertion, so a run that logged errors does not
			// leave output captured.
			Console.SetOut(s_Console);
			Assert.Empty(Player.Errors);
		}
	}
}
