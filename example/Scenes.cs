// The levels of the program. Scene files are not written, so each level is built here as code: the
// objects its scene holds, with the fields that the inspector would set. The art is blank
// placeholders: named textures and empty clips.
using System;
using UnityEngine;

public static class Scenes {

	public static void Register () {
		// A level's index is its place in this list: 0 Loading, 1 Attention, 2 Visualizer, 3
		// Meditation. The two game levels share Game and differ only in the mode they pass.
		Engine.Levels.Add(new Engine.Level("Loading", Loading));
		Engine.Levels.Add(new Engine.Level("Attention", () => Game(GameController.ATTENTION)));
		Engine.Levels.Add(new Engine.Level("Visualizer", Visualizer));
		Engine.Levels.Add(new Engine.Level("Meditation", () => Game(GameController.MEDITATION)));
	}

	/// <summary>
	/// Textures are 64 by 64 unless a size is given, and are told apart only by their name.
	/// </summary>
	static Texture2D Art (string name, int width = 64, int height = 64) {
		Texture2D texture = new Texture2D(width, height);
		texture.name = name;
		return texture;
	}

	static T Add<T> (GameObject gameObject) where T : Component {
		// An existing component of type T is returned instead of a second one being added, so
		// calling Add twice with the same type on one object yields the same component.
		return gameObject.GetComponent<T>() ?? (T)gameObject.AddComponent(typeof(T));
	}

	static void Loading () {
		// DebugOutput finds DataController with GetComponent on its own object, so both must sit
		// on this object; Attributes and the other readers find it by the name "ThinkGear".
		GameObject thinkGear = new GameObject("ThinkGear");
		Add<DataController>(thinkGear);
		Add<DebugOutput>(thinkGear);
		Add<PreserveOnReload>(thinkGear);

		SignalQualityMeter meter = Add<SignalQualityMeter>(new GameObject("SignalQualityMeter"));
		meter.signalTextures = new Texture[6];
		// Six textures, named signal0 to signal5.
		for( int i = 0; i < 6; i++ ) meter.signalTextures[i] = Art("signal" + i);

		GameObject loader = new GameObject("Loader");
		LoadingScreen screen = Add<LoadingScreen>(loader);
		screen.displayType = DisplayType.NeuroSky;
		screen.displays = new LoadingDisplay[2];
		foreach( DisplayType type in new DisplayType[] { DisplayType.NeuroSky, DisplayType.Other } ) {
			LoadingDisplay display = new LoadingDisplay();
			display.type = type;
			display.banner = Art("banner_" + type, 512, 256);
			display.copyright = "Copyright the program's authors";
			// Each display goes into the slot given by its type's numeric value, so the two types
			// must have the values 0 and 1 to fit this array of two.
			screen.displays[(int)type] = display;
		}
		Add<LoaderController>(loader);
	}

	static void Visualizer () {
		Camera camera = Add<Camera>(new GameObject("Main Camera"));
		// The tag is what makes this camera Camera.main, which RawLine uses to turn screen points
		// into world points.
		camera.tag = "MainCamera";

		GameObject bars = new GameObject("Equalizer");
		bars.tag = "Equalizer";
		Equalizer equalizer = Add<Equalizer>(bars);
		// The rect is in fractions of the screen, x from 0.6 to 0.98 and y from 0.72 to 0.97; its
		// eight bars are each 0.38 / 8 = 0.0475 of the width, about 48.6 pixels on a screen 1024
		// wide.
		equalizer.normalizedRect = new Rect(0.6f, 0.72f, 0.38f, 0.25f);
		equalizer.barTexture = Art("bar");
		Add<PowerSpectrumController>(bars);

		GameObject visualizer = new GameObject("Visualizer");
		VisualizationController controller = Add<VisualizationController>(visualizer);
		controller.normalizedRect = new Rect(0.2f, 0.1f, 0.8f, 0.7f);
		// The visualization controller gets a reference to the same equalizer that is drawn at the
		// top right.
		controller.powerSpectrumGraph = equalizer;
		controller.visualizationDisplay = Add<GUIText>(new GameObject("Visualization Name"));
		VisualizationGUI gui = Add<VisualizationGUI>(visualizer);
		gui.overlay = new OverlayType();
		gui.overlay.texture = Art("menu_overlay");
		gui.overlay.color = new Color(0, 0, 0, 0.6f);
		gui.overlayTexture = Art("prompt_overlay");
		gui.overlayColor = new Color(0, 0, 0, 0.8f);
		VisualizerAxes axes = Add<VisualizerAxes>(visualizer);
		axes.axes = Art("axes");
		axes.axes_cn = Art("axes_cn");
		string[] names = { "Curves", "Rings" };
		for( int v = 0; v < names.Length; v++ ) {
			GameObject child = new GameObject(names[v]);
			child.transform.parent = visualizer.transform;
			VisualizationParameters parameters = Add<VisualizationParameters>(child);
			parameters.visualizationName = names[v];
			// Curves captures every 0.5 seconds and Rings every 1.5, and only Curves grows its
			// captured curves.
			parameters.captureInterval = 0.5f + v;
			parameters.growCapturedCurves = v == 0;
			// i / 7 runs from 0 to 1 across the eight colours, so the first colour is the blue and
			// the last is the second colour, whose green is 0 for Curves and 0.3 for Rings.
			for( int i = 0; i < 8; i++ ) parameters.lineColors[i] = Color.Lerp(new Color(0.2f, 0.4f, 1), new Color(1, 0.3f * v, 0.2f), i / 7f);
		}

		GameObject raw = new GameObject("RawLine");
		Add<RawLine>(raw).normalizedRect = new Rect(0.02f, 0.05f, 0.5f, 0.15f);
		Add<RawLineController>(raw);

		// The attention dial sits on the left at x 0.02 and the meditation dial on the right at x
		// 0.8.
		Dial("Attention Dial", 0.02f, "attention", false, camera);
		Dial("Meditation Dial", 0.8f, "meditation", true, camera);

		// The dock shows a button for each of these three levels.
		Dock("Visualizer", "Attention", "Meditation");

		GameObject help = new GameObject("Help");
		HelpController helpController = Add<HelpController>(help);
		HelpGUI helpGUI = Add<HelpGUI>(help);
		helpGUI.overlay = Art("help_overlay");
		helpGUI.mouse_hand = Art("mouse_hand");
		helpGUI.overlayColor = new Color(0, 0, 0, 0.6f);
		string[] keys = { "curve", "panel", "attention", "meditation", "rawwave", "delta", "theta", "lowalpha", "highalpha", "lowbeta", "highbeta", "lowgamma", "highgamma" };
		// These five rects belong to the first five keys, from "curve" to "rawwave".
		Rect[] bounds = { new Rect(0.25f, 0.1f, 0.5f, 0.55f), new Rect(0.6f, 0, 0.4f, 0.06f), new Rect(0.02f, 0.3f, 0.18f, 0.3f), new Rect(0.8f, 0.3f, 0.18f, 0.3f), new Rect(0.02f, 0.72f, 0.5f, 0.2f) };
		helpController.components = new HelpComponent[keys.Length];
		for( int i = 0; i < keys.Length; i++ ) {
			helpController.components[i] = new HelpComponent();
			helpController.components[i].key = keys[i];
			// Band keys from index 5 onward get columns of width 0.0475 starting at x 0.6, which
			// matches the equalizer's bars; "theta", at index 6, starts at x 0.6475, and the
			// eighth column ends at 0.98.
			helpController.components[i].bounds = i < 5 ? bounds[i] : new Rect(0.6f + (i - 5) * 0.0475f, 0.72f, 0.0475f, 0.25f);
			helpController.components[i].audio = new AudioClip("help_" + keys[i]);
		}

		HelpBanner banner = Add<HelpBanner>(new GameObject("HelpBanner"));
		banner.overlay = Art("banner_overlay");
		banner.overlayColor = new Color(0, 0, 0, 0.7f);

		MenuOverlay menuOverlay = Add<MenuOverlay>(new GameObject("MenuOverlay"));
		menuOverlay.overlay = Art("menu_dim");
		menuOverlay.overlayColor = new Color(0, 0, 0, 0.5f);

		Add<MouseIdleTracker>(new GameObject("MouseIdleTracker"));
		Add<FramerateLimiter>(new GameObject("Framerate Limiter"));
		// The sound controller plays this clip in a loop.
		Add<MeditationSoundController>(new GameObject("Meditation Sound Controller")).tone = new AudioClip("tone", 1);
	}

	static void Dial (string name, float x, string label, bool showMeditation, Camera camera) {
		GameObject dialObject = new GameObject(name);
		ValueDial dial = Add<ValueDial>(dialObject);
		// The rect's height is left at 0; only x, y and width are set here.
		dial.normalizedRect = new Rect(x, 0.3f, 0.18f, 0);
		dial.glowTexture = Art("dial_glow", 256, 256);
		dial.pointerTexture = Art("dial_pointer", 256, 256);
		dial.numberRingTexture = Art("dial_ring", 256, 256);
		dial.buttonOverlayTexture = Art("dial_overlay", 256, 256);
		dial.dialCenter = Art("dial_center", 64, 64);
		dial.labelTexture = Art("label_" + label, 128, 32);
		dial.labelTextureChina = Art("label_" + label + "_cn", 128, 32);
		dial.linkedCamera = camera;
		dial.glowColor = Color.white;
		dial.thresholdColor = new Color(1, 0.8f, 0.2f);
		// When showMeditation is false the controller feeds the dial attention; when it is true,
		// meditation.
		Add<ValueDialController>(dialObject).showMeditation = showMeditation;
	}

	/// <summary>
	/// The mode decides whether the starting object is the sphere or the barrel, and it is stored
	/// on the GameController.
	/// </summary>
	static void Game (int mode) {
		GameObject cameraObject = new GameObject("Main Camera");
		Add<Camera>(cameraObject).tag = "MainCamera";
		MouseOrbit orbit = Add<MouseOrbit>(cameraObject);

		GameObject sparks = Engine.Prefab("Sparks");
		Add<ParticleEmitter>(sparks);
		GameObject fire = Engine.Prefab("Fire");
		Add<ParticleEmitter>(fire);
		GameObject explosion = Engine.Prefab("Explosion");
		Add<ParticleEmitter>(explosion);

		GameObject barrel = Engine.Prefab("Barrel");
		Add<Rigidbody>(barrel).mass = 2;
		Add<Renderer>(barrel);
		// Burnable receives the transforms of the three effect objects and a sound clip for each
		// effect.
		Burnable burnable = Add<Burnable>(barrel);
		burnable.sparks = sparks.transform;
		burnable.fire = fire.transform;
		burnable.explosion = explosion.transform;
		burnable.sparksSound = new AudioClip("sparks", 1);
		burnable.fireSound = new AudioClip("fire", 1);
		burnable.explosionSound = new AudioClip("explosion", 1);

		GameObject sphere = Engine.Prefab("Sphere");
		Add<Rigidbody>(sphere);
		Add<Renderer>(sphere);

		GameObject spawnPoint = new GameObject("Spawn Point");
		// The starting object is placed at this position, five units along z.
		spawnPoint.transform.position = new Vector3(0, 0, 5);

		GameObject playerObject = new GameObject("Player");
		Add<WeaponController>(playerObject);
		Attributes player = Add<Attributes>(playerObject);
		Add<ApplyForce>(playerObject);
		Add<Startup>(playerObject);

		GameController game = Add<GameController>(new GameObject("GameController"));
		game.mode = mode;
		game.explodingBarrel = barrel.transform;
		game.meditationSphere = sphere.transform;
		game.spawnPoint = spawnPoint.transform;
		game.mouseOrbit = orbit;
		game.player = player;

		// The player and the camera orbit work on this new copy, not on the object it was copied
		// from.
		GameObject first = (GameObject)UnityEngine.Object.Instantiate(mode == GameController.MEDITATION ? sphere : barrel, spawnPoint.transform.position, Quaternion.identity);
		player.selectedObject = first;
		orbit.target = first.transform;

		// In the game levels the dock holds only the Visualizer button.
		Dock("Visualizer");
		Add<MouseIdleTracker>(new GameObject("MouseIdleTracker"));
	}

	// The mode dock: a button for each level
	static void Dock (params string[] levels) {
		GameObject dock = new GameObject("Dock");
		dock.tag = "ModeSwitcher";
		ModeSwitcher switcher = Add<ModeSwitcher>(dock);
		switcher.buttons = new ModeButton[levels.Length];
		for( int i = 0; i < levels.Length; i++ ) {
			switcher.buttons[i] = new ModeButton();
			// Each button's key and level name are both the level name, and its texture is "dock_"
			// followed by that name.
			switcher.buttons[i].key = switcher.buttons[i].levelName = levels[i];
			switcher.buttons[i].texture = Art("dock_" + levels[i]);
		}
	}
}
