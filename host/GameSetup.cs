/*
 * Builds in code the scenes and the screen prefabs the game scripts look up by name, registers
 * them with Player, then loads the first scene. Start registers the two scene builders and two
 * font prefabs, makes one shared block template, and builds each screen through Screen, which
 * registers the screen under the sub-scene prefab path with its sceneID. The helpers Child,
 * Button, Label, Sprite, Collider and Inactive each add a named child at a local position. The
 * game and tutorial screens hold the same block object as m_Block.
 */
using UnityEngine;
using Calnevan.HitTower.Engine;
using Calnevan.HitTower.UI;
using Calnevan.HitTower.View;

namespace Calnevan.HitTower.Host
{
	/// <summary>
	/// The Unity player's part: builds the two scenes and the prefabs in code, with the objects,
	/// components and names that the scripts look up, and loads the first scene. Art and sound are
	/// blank placeholders: named clips, and the sprite names the scripts set.
	/// </summary>
	public static class GameSetup
	{
		/// <summary>
		/// Screen joins this prefix with the screen name to form the registered path, e.g.
		/// "Prefab/SubScenePrefabs/MenuSubScene".
		/// </summary>
		private const string SUB_SCENE_PREFABS = "Prefab/SubScenePrefabs/";
		/// <summary>
		/// BuildGame gives difficulty index d the first d+2 of these names, so only Ghost (d = 4)
		/// uses all six.
		/// </summary>
		private static readonly string[] COLOR_NAMES = { "Red", "Blue", "Yellow", "Green", "Orange", "Purple" };
		/// <summary>
		/// The order matters: a name's index sets how many colour buttons its input controller
		/// gets.
		/// </summary>
		private static readonly string[] DIFFICULTY_NAMES = { "Easy", "Normal", "Hard", "Hell", "Ghost" };

		public static void Start()
		{
			Player.RegisterScene("InitScene", BuildInitScene);
			Player.RegisterScene("GameScene", BuildGameScene);
			Player.RegisterPrefab("Prefab/DefaultFont", new GameObject("DefaultFont").AddComponent<UIFont>().gameObject);
			Player.RegisterPrefab("Prefab/ChineseSimplifiedFont", new GameObject("ChineseSimplifiedFont").AddComponent<UIFont>().gameObject);
			// Built before the screens because BuildGame and BuildTutorial both take this one
			// object.
			GameObject block = BuildBlock();
			BuildMenu();
			BuildDifficulty();
			BuildSettings();
			BuildGame(block);
			BuildResult();
			BuildTutorial(block);
			// Runs after every scene builder and prefab above has been registered.
			Player.LoadScene("InitScene");
		}

		private static GameObject BuildInitScene()
		{
			GameObject root = new GameObject("InitScene");
			root.AddComponent<InitSceneDirector>();
			Label(root, "LoadingLabel", 0, 0, string.Empty).width = 240;
			return root;
		}

		private static GameObject BuildGameScene()
		{
			GameObject root = new GameObject("UI Root");
			root.AddComponent<SubSceneManager>();
			return root;
		}

		private static GameObject BuildBlock()
		{
			GameObject block = new GameObject("Block");
			block.AddComponent<DroppableBlock>();
			block.AddComponent<TweenPosition>().enabled = false;
			Sprite(block, "Eyes", string.Empty);
			Sprite(block, "Face", string.Empty);
			Sprite(block, "BaseColor", string.Empty);
			// Left inactive so it serves only as a template; the find and show commands skip
			// inactive objects.
			block.SetActive(false);
			return block;
		}

		private static void BuildMenu()
		{
			MenuSubSceneObject menu = Screen<MenuSubSceneObject>("MenuSubScene", (int) SubsceneID.MAIN_MENU_SCREEN);
			Button(menu.gameObject, "PlayButton", 0, 200, menu.OnPlayButtonClick);
			Button(menu.gameObject, "SettingsButton", 0, 0, menu.OnSettingsButtonClick);
			Button(menu.gameObject, "RankingButton", -200, -200, menu.OnRankingButtonClick);
			Button(menu.gameObject, "AchievementButton", 0, -200, menu.OnShowAchievementButtonClick);
			Button(menu.gameObject, "ReportButton", 200, -200, menu.OnReportButtonClick);

			GameObject chickSound = new GameObject("ChickSound");
			chickSound.AddComponent<ChickSound>();
			chickSound.AddComponent<UISprite>().spriteName = "note";
			// Built with no callback because OnChickClick needs the Chick component, which is
			// added only after the button exists; the callback is added on the next lines.
			Chick chick = Button(menu.gameObject, "Chick", -300, -400, null).gameObject.AddComponent<Chick>();
			chick.m_ChickSoundPrefab = chickSound;
			EventDelegate.Add(chick.GetComponent<UIButton>().onClick, chick.OnChickClick);
			// Starts 80 units above the chick's rest point (y -320 to -400) and drops over 0.3 s;
			// disabled until played.
			TweenPosition bounce = chick.gameObject.AddComponent<TweenPosition>();
			bounce.from = new Vector3(-300, -320, 0);
			bounce.to = new Vector3(-300, -400, 0);
			bounce.duration = 0.3f;
			bounce.enabled = false;
		}

		private static void BuildDifficulty()
		{
			DifficultySubSceneObject difficulty = Screen<DifficultySubSceneObject>("DifficultySubScene", (int) SubsceneID.CHOOSE_LEVEL_SCREEN);
			Button(difficulty.gameObject, "EasyButton", 0, 400, difficulty.OnEasyButtonClicked);
			Button(difficulty.gameObject, "NormalButton", 0, 200, difficulty.OnNormalButtonClicked);
			Button(difficulty.gameObject, "HardButton", 0, 0, difficulty.OnHardButtonClicked);
			Button(difficulty.gameObject, "HellButton", 0, -200, difficulty.OnHellButtonClicked);
			Button(difficulty.gameObject, "GhostButton", 0, -400, difficulty.OnGhostButtonClicked);
			Button(difficulty.gameObject, "MenuButton", 0, -600, difficulty.OnMenuButtonClicked);
		}

		private static void BuildSettings()
		{
			SettingsSubSceneObject settings = Screen<SettingsSubSceneObject>("SettingsSubScene", (int) SubsceneID.SETTINGS_SCREEN);
			OnOffSwitch(settings.gameObject, "MusicOnOffButton", 200);
			OnOffSwitch(settings.gameObject, "SoundEffectOnOffButton", 0);
			Button(settings.gameObject, "MenuButton", 0, -600, settings.OnMenuButtonClicked);
		}

		private static void OnOffSwitch(GameObject parent, string name, float y)
		{
			// The switch's sprite sits on a child named after the switch, which is then moved to
			// height y.
			GameObject go = Sprite(parent, name, "btn_switch").gameObject;
			go.transform.localPosition = new Vector3(0, y, 0);
			OnOffButton onOff = go.AddComponent<OnOffButton>();
			// The scroll bar's onChange is what drives OnOffButton.
			EventDelegate.Add(go.AddComponent<UIScrollBar>().onChange, onOff.OnScrollChange);
			Button(go, "Foreground", 0, 0, null).normalSprite = "btn_switch_off_deco";
			// A null name puts this sprite on the Foreground object itself instead of adding a
			// child.
			Sprite(go.transform.FindChild("Foreground").gameObject, null, "btn_switch_off_deco");
			Label(go, "Label", 35, 0, "OFF");
		}

		private static void BuildGame(GameObject block)
		{
			// 3 is the game screen's ID, which SubsceneID has no member for.
			GameSubscene game = Screen<GameSubscene>("GameSubScene", 3);
			game.m_Block = block;
			game.m_GameStartSound = new AudioClip("game_start");
			// Three channels, each a child object with its own AudioSource holding a "note" clip.
			game.m_AudioSourceList = new AudioSource[3];
			for (int i = 0; i < game.m_AudioSourceList.Length; i++)
			{
				game.m_AudioSourceList[i] = Child(game.gameObject, "NoteChannel" + i, 0, 0).AddComponent<AudioSource>();
				game.m_AudioSourceList[i].clip = new AudioClip("note");
			}
			Label(game.gameObject, "ScoreLabel", 0, 800, "0");

			// Builds the chain TimerBar > clip > bar, with bar at y -498 under clip; the next line
			// puts TimerBar on the outer object through parent.parent.
			GameObject bar = Child(Child(Child(game.gameObject, "TimerBar", 450, 0), "clip", 0, 0), "bar", 0, -498);
			bar.transform.parent.parent.gameObject.AddComponent<TimerBar>();
			bar.AddComponent<UI2DSprite>().color = new Color32(248, 167, 37, 255);
			// Ping-pongs the bar between its orange and red, 0.25 s each way, and stays disabled
			// until enabled.
			TweenColor warning = bar.AddComponent<TweenColor>();
			warning.from = new Color32(248, 167, 37, 255);
			warning.to = new Color(1, 0, 0);
			warning.style = UITweener.Style.PingPong;
			warning.duration = 0.25f;
			warning.enabled = false;

			PokingChick(game.gameObject);
			// For d = 0 (Easy), c runs 0..1, giving Red at x -500 and Blue at x -300; for d = 4
			// (Ghost), c runs 0..5, giving x -500 to 500. Each controller starts inactive.
			for (int d = 0; d < DIFFICULTY_NAMES.Length; d++)
			{
				GameObject controller = Child(game.gameObject, "InputController_" + DIFFICULTY_NAMES[d], 0, -900);
				for (int c = 0; c <= d + 1; c++)
				{
					Collider(controller, "Button_" + COLOR_NAMES[c], -500 + 200 * c, 0);
				}
				controller.SetActive(false);
			}
		}

		private static void BuildResult()
		{
			GameResultSubScene result = Screen<GameResultSubScene>("GameResultSubScene", (int) SubsceneID.SCORE_SCREEN);
			Label(result.gameObject, "DifficultyLabel", 0, 600, string.Empty);
			Label(result.gameObject, "LastGameScoreLabel", 0, 400, string.Empty);
			Label(result.gameObject, "BestScoreLabel", 0, 200, string.Empty);
			Button(result.gameObject, "MenuButton", -200, -400, result.OnMenuButtonClicked);
			Button(result.gameObject, "RetryButton", 200, -400, result.OnRetryButtonClicked);

			GameObject popup = Child(result.gameObject, "ratePopup", 0, 0);
			RateGamePopup rate = popup.AddComponent<RateGamePopup>();
			// Scales from zero up to TweenScale's default of one over 0.3 s; the popup itself
			// starts inactive.
			TweenScale scale = popup.AddComponent<TweenScale>();
			scale.from = Vector3.zero;
			scale.duration = 0.3f;
			Button(popup, "RateButton", -150, -100, rate.OnRateGameClicked);
			Button(popup, "LaterButton", 150, -100, rate.OnRateLaterClicked);
			popup.SetActive(false);
		}

		private static void BuildTutorial(GameObject block)
		{
			TutorialSubSceneObject tutorial = Screen<TutorialSubSceneObject>("TutorialSubScene", (int) SubsceneID.INTRO_SCREEN);
			GameObject go = tutorial.gameObject;
			tutorial.m_Block = block;
			// The tutorial gets its own PokingChick; the block is the same one the game screen
			// holds.
			tutorial.m_Chick = PokingChick(go);
			tutorial.m_LeftFinger = Inactive(Child(go, "LeftFinger", -300, -700));
			tutorial.m_RightFinger = Inactive(Child(go, "RightFinger", 300, -700));

			GameObject stage1 = Inactive(Child(go, "Stage1", 0, 0));
			Button(stage1, "PlayButton", 0, 200, tutorial.OnPlayButtonClick);
			Inactive(Child(stage1, "ChatBubble1", 0, 500));
			Inactive(Child(stage1, "ChatBubble2", 0, 500));
			Inactive(Child(stage1, "Arrow", 0, 350));

			GameObject stage2 = Inactive(Child(go, "Stage2", 0, 0));
			Inactive(Child(stage2, "ChatBubble1", 0, 500));
			Button(stage2, "EasyButton", 0, 200, tutorial.OnEasyDifficultyButtonClick);

			GameObject stage3 = Inactive(Child(go, "Stage3", 0, 0));
			// Makes ChatBubble1 through ChatBubble10 in stage 3, plus ChatBubble3a below, all
			// inactive.
			for (int i = 1; i <= 10; i++)
			{
				Inactive(Child(stage3, "ChatBubble" + i, 0, 500));
			}
			Inactive(Child(stage3, "ChatBubble3a", 0, 500));
			// Only the red and blue buttons, placed at x -300 and 300.
			Collider(stage3, "Button_Red", -300, -900);
			Collider(stage3, "Button_Blue", 300, -900);
		}

		/// <summary>
		/// A screen prefab: its tweens off until SubSceneManager plays them.
		/// </summary>
		private static T Screen<T>(string name, int sceneID) where T : SubSceneObject, new()
		{
			GameObject go = new GameObject(name);
			// Both tweens are added disabled and before T, so the screen's component is added
			// after them.
			go.AddComponent<TweenPosition>().enabled = false;
			go.AddComponent<TweenRotation>().enabled = false;
			T screen = go.AddComponent<T>();
			// Set before registration so the registered prefab carries its ID.
			screen.sceneID = sceneID;
			Player.RegisterPrefab(SUB_SCENE_PREFABS + name, go);
			return screen;
		}

		private static PokingChick PokingChick(GameObject parent)
		{
			GameObject go = Child(parent, "PokingChick", -365f, -128.5f);
			go.AddComponent<Rigidbody>().isKinematic = true;
			PokingChick chick = go.AddComponent<PokingChick>();
			chick.m_HitSound = new AudioClip("hit");
			chick.m_DieSound = new AudioClip("die");
			chick.m_TimeOutSound = new AudioClip("time_out");
			// The poke moves the head from TweenPosition's default from, the zero vector, to x 40
			// in 0.1 s.
			TweenPosition poke = Child(go, "head", 0, 0).AddComponent<TweenPosition>();
			poke.to = new Vector3(40, 0, 0);
			poke.duration = 0.1f;
			poke.enabled = false;
			return chick;
		}

		private static GameObject Child(GameObject parent, string name, float x, float y)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent.transform;
			go.transform.localPosition = new Vector3(x, y, 0);
			return go;
		}

		private static GameObject Inactive(GameObject go)
		{
			go.SetActive(false);
			return go;
		}

		private static UIButton Button(GameObject parent, string name, float x, float y, EventDelegate.Callback onClick)
		{
			UIButton button = Child(parent, name, x, y).AddComponent<UIButton>();
			// With a null callback the button gets no listener; BuildMenu and OnOffSwitch rely on
			// this.
			if (onClick != null)
			{
				EventDelegate.Add(button.onClick, onClick);
			}
			return button;
		}

		private static UILabel Label(GameObject parent, string name, float x, float y, string text)
		{
			UILabel label = Child(parent, name, x, y).AddComponent<UILabel>();
			label.text = text;
			return label;
		}

		/// <summary>
		/// Without a name the sprite goes on the parent itself.
		/// </summary>
		private static UISprite Sprite(GameObject parent, string name, string spriteName)
		{
			UISprite sprite = (name == null ? parent : Child(parent, name, 0, 0)).AddComponent<UISprite>();
			sprite.spriteName = spriteName;
			return sprite;
		}

		private static void Collider(GameObject parent, string name, float x, float y)
		{
			// A 180 by 180 box; the tap command looks this object up by name and touches at its
			// position.
			Child(parent, name, x, y).AddComponent<BoxCollider2D>().size = new Vector2(180, 180);
		}
	}
}
