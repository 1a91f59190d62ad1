// The engine's part that scene files play: builds the objects of each scene the game opens by name,
// with the scripts that belong there and their fields wired as the scripts ask.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Every scene gets a main camera at z -10 and an "ads" object holding an ad_controller. An
	/// unknown name logs an error and leaves only those two objects.
	/// </summary>
	public static void Build(string scene)
	{
		// Camera.main looks for the MainCamera tag, and Host turns tap positions into screen
		// points through that camera.
		var camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(0, 0, -10);
		new GameObject("ads").AddComponent<ad_controller>();
		switch (scene)
		{
			case "menu":
				Menu();
				break;
			case "comet_clash":
				Game(1);
				break;
			case "2player":
				Game(2);
				break;
			case "highscore":
				HighScore();
				break;
			default:
				Debug.LogError("no scene " + scene);
				break;
		}
	}

	static void Menu()
	{
		new GameObject("GameManager").AddComponent<GameManager>();
		// The menu's settings panel is built active at the root, unlike the game's copy, which
		// starts hidden under UI_pause_option.
		Settings("setting", null, true);
		var fade = new GameObject("fade");
		var fader = fade.AddComponent<gui_fade_out>();
		fader.item = fade.AddComponent<Image>();
		fader.fadeTime = 1;
		fader.ColorToFade = new Color(1, 1, 1, 0);
		var mover = new GameObject("mover");
		// The mover starts below the centre; MenuTests expects it to travel to where the menu is
		// tapped.
		mover.transform.position = new Vector3(0, -3, 0);
		mover.AddComponent<move>();
	}

	static void Game(int players)
	{
		new GameObject("BG");
		var g = new GameObject("game_engine").AddComponent<game_engine>();
		g.GO_stage = new GameObject("stage") { tag = "Stage" };
		string[] counts = { "three", "two", "one", "go" };
		for (int i = 0; i < 4; i++)
			g.GO_start[i] = Prefab("count_" + counts[i]);
		g.GO_bomp = Prefab("bomp");
		g.GO_destroy_p = Prefab("burst");
		g.GO_rainbow_eff = Prefab("rainbow_eff");
		g.GO_rainbow_dis = Prefab("rainbow_dis");

		g.comet = Prefab("comet");
		// The comet prefab gets a collider of radius 1 and a Ball_setup holding the wall-hit
		// effect. Its num and sprite children are copied along with it, because Clone copies the
		// whole tree.
		g.comet.AddComponent<CircleCollider2D>().radius = 1;
		g.comet.AddComponent<Ball_setup>().touchwall_effect = Prefab("wall_effect");
		Make("num", g.comet, true).AddComponent<TextMesh>();
		Make("sprite", g.comet, true).AddComponent<SpriteRenderer>();

		g.GO_rainbow = Prefab("rainbow");
		// The rainbow prefab is tagged Bomb and carries a count child with a TextMesh.
		g.GO_rainbow.tag = "Bomb";
		g.GO_rainbow.AddComponent<CircleCollider2D>();
		g.GO_rainbow.AddComponent<rainbow_setup>().eff = Prefab("rainbow_timeup");
		Make("count", g.GO_rainbow, true).AddComponent<TextMesh>();

		g.UI_game = new GameObject("UI_game");
		g.GO_target_txt = Label("target", "1", g.UI_game);
		g.GO_score = Score("score", g.UI_game);
		// Objects made with active false stay out of Runtime.Scene and GameObject.Find until a
		// script turns them on.
		g.GO_combo = Make("combo", null, false);
		g.UI_pause_option = Make("UI_pause_option", null, false);
		// UI_pause is active inside the hidden UI_pause_option, so it shows as soon as its parent
		// is switched on. UI_highscore and UI_setting need switching on themselves.
		g.UI_pause = Make("UI_pause", g.UI_pause_option, true);
		g.UI_highscore = Make("UI_highscore", g.UI_pause_option, false);
		g.UI_setting = Settings("UI_setting", g.UI_pause_option, false);
		// UI_controller is given the same UI_pause object the engine holds, so both of them show
		// and hide one panel.
		new GameObject("UI_controller").AddComponent<UI_controller>().UI_pause = g.UI_pause;
		g.UI_score = Score("UI_score", null);
		g.UI_end = Make("UI_end", null, false);
		// UI_endscore is active under the hidden UI_end and appears along with it.
		g.UI_endscore = Make("UI_endscore", g.UI_end, true);
		g.UI_score_high = Score("UI_score_high", g.UI_end);
		g.UI_newrecord = Make("UI_newrecord", null, false);
		g.UI_saysome = Make("UI_saysome", null, false);
		g.nameTXT = Label("name", "", g.UI_saysome);
		g.speakTXT = Label("speak", "", g.UI_saysome);
		g.audio_shotball = Sound("shotball");
		// With one player, the pivots 1a (-3, -4.5) and 1b (3, 4.5) span the whole field. With
		// two, player one's pair spans y -4.5 to -0.5 and player two's spans 0.5 to 4.5, which
		// splits the field at y 0.
		g.pivots[0] = Pivot("pivot_1a", -3, -4.5f);
		g.pivots[1] = Pivot("pivot_1b", 3, players == 1 ? 4.5f : -0.5f);
		// A one-player scene leaves every second-player field unset.
		if (players == 1)
			return;
		g.pivots[2] = Pivot("pivot_2a", -3, 0.5f);
		g.pivots[3] = Pivot("pivot_2b", 3, 4.5f);
		g.GO_target_txt_p2 = Label("target_p2", "1", g.UI_game);
		g.GO_score_p2 = Score("score_p2", g.UI_game);
		g.GO_combo_p2 = Make("combo_p2", null, false);
		// Eleven combo bars per player, bar1_1..bar1_11 and bar2_1..bar2_11, all start hidden
		// under UI_game.
		for (int i = 0; i < 11; i++)
		{
			g.combo_bar[i] = Make("bar1_" + (i + 1), g.UI_game, false);
			g.combo_bar_p2[i] = Make("bar2_" + (i + 1), g.UI_game, false);
		}
		g.UI_scorep2 = Score("UI_scorep2", null);
		g.UI_wait = Make("UI_wait", null, false);
		g.UI_wait_p2 = Make("UI_wait_p2", null, false);
		g.UI_win = Make("UI_win", g.UI_end, false);
		g.UI_win_p2 = Make("UI_win_p2", g.UI_end, false);
		g.UI_deuce = Make("UI_deuce", g.UI_end, false);
		g.audio_shotball_p2 = Sound("shotball_p2");
	}

	static void HighScore()
	{
		Label("best", "", null).AddComponent<get_high_score>();
		var world = new GameObject("universe_high").AddComponent<universe_high>();
		world.UHname = Label("world_name", "", null);
		world.UHscore = Label("world_score", "", null);
		world.UHbullhorn = Label("world_speak", "", null);
		world.UHmyOrder = Label("my_rank", "", null);
	}

	static GameObject Settings(string name, GameObject parent, bool active)
	{
		var panel = Make(name, parent, active);
		var options = panel.AddComponent<setting_option>();
		options.BU_voice = Make("voice", panel, true);
		options.BU_praticle = Make("particle", panel, true);
		options.BU_vibration = Make("vibration", panel, true);
		// The voice, particle and vibration buttons are active children, so they show whenever the
		// panel does; each one carries a Toggle for setting_option.
		foreach (var toggle in new[] { options.BU_voice, options.BU_praticle, options.BU_vibration })
			toggle.AddComponent<Toggle>();
		return panel;
	}

	static GameObject Make(string name, GameObject parent, bool active)
	{
		var go = new GameObject(name);
		// A child made active under an inactive parent still stays out of the scene, since
		// activeInHierarchy checks every ancestor.
		if (parent != null)
			go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	static GameObject Prefab(string name) => Runtime.MakePrefab(new GameObject(name));

	static GameObject Label(string name, string text, GameObject parent)
	{
		var go = Make(name, parent, true);
		go.AddComponent<Text>().text = text;
		return go;
	}

	/// <summary>
	/// A score label starts at "0", and its changeTxt counts up to whatever targetNum the game
	/// sets.
	/// </summary>
	static GameObject Score(string name, GameObject parent)
	{
		var go = Label(name, "0", parent);
		go.AddComponent<changeTxt>();
		return go;
	}

	static GameObject Pivot(string name, float x, float y)
	{
		var go = new GameObject(name);
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}

	static AudioSource Sound(string clip)
	{
		// Each sound gets its own object named after the clip, with an AudioClip that carries only
		// that name.
		var source = new GameObject(clip).AddComponent<AudioSource>();
		source.clip = new AudioClip { name = clip };
		return source;
	}
}
