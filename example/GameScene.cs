// The game's one scene, built in code as the scene file would hold it (the scene file was never
// part of the sources): every field that the scripts read is set here, and the art is blank.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class GameScene
{
	/// <summary>
	/// Set by build and read by Program.tap, which turns a target's world position into a screen
	/// point through this object's Camera.
	/// </summary>
	public static GameObject hudCam;

	/// <summary>Builds the scene and runs its Awakes and Starts.</summary>
	public static void build()
	{
		// Set before any object is built, so the level name is already the game scene's for
		// everything created below.
		Application.loadedLevelName = Scenes.GAME_SCENE;

		// The main camera centres on x 20, where the ninja, water and fish paths sit. Its
		// MainCamera tag is what Camera.main finds, and CursorUtils.ray() presses through
		// Camera.main.
		GameObject mainCamera = node("Main Camera", 20, 0, -10);
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera>();
		// The HUD camera sits at x -8.5, the centre of every HUD object, so the two cameras look
		// at separate regions of one scene.
		hudCam = node("HUDCam", -8.5f, 0, -10);
		Camera hudCamera = hudCam.AddComponent<Camera>();

		// HUD: corners behind everything, then the bar, labels and pause button, the cover in front.
		HUDScript hud = node("HUD", -8.5f, 0, 0).AddComponent<HUDScript>();
		hud.hudCam = hudCamera;
		// Four 7.5 by 5 colliders tile the HUD. Centres at x -12.25 and -4.75 cover -16 to -8.5
		// and -8.5 to -1, and y ±2.5 covers -5 to 5. That gives 15 by 10 around (-8.5, 0) with no
		// gap, and z 2 keeps them behind the z 1 items.
		hud.topLeft = button("topLeft", -12.25f, 2.5f, 2, 7.5f, 5);
		hud.topRight = button("topRight", -4.75f, 2.5f, 2, 7.5f, 5);
		hud.bottomLeft = button("bottomLeft", -12.25f, -2.5f, 2, 7.5f, 5);
		hud.bottomRight = button("bottomRight", -4.75f, -2.5f, 2, 7.5f, 5);
		hud.bar = sprite("healthBar", -14, 4.4f, 1);
		hud.barFrame = sprite("healthBarFrame", -14, 4.4f, 1);
		hud.barDragon = sprite("healthBarDragon", -15.5f, 4.4f, 1);
		// The pause button is built at the HUD centre with a 1 by 1 collider, and its HUDAlign
		// gets Right, Top and 0.6 on each axis.
		hud.pauseButton = button("pauseButton", -8.5f, 0, 1, 1, 1);
		HUDAlign align = hud.pauseButton.AddComponent<HUDAlign>();
		align.hAlign = HAlign.Right;
		align.vAlign = VAlign.Top;
		align.baseX = 0.6f;
		align.baseY = 0.6f;
		hud.pointsText = text("pointsText", -8.5f, 4.4f, 1);
		hud.wavesText = text("wavesText", -12, 3.7f, 1);
		hud.levelText = text("levelText", -5, 3.7f, 1);

		// prefab() hands the object to Engine.MakePrefab and returns the same object, so the scale
		// set next and the field assignment act on the registered prefab.
		GameObject cover = prefab(button("hudCover", -8.5f, 0, 0, 2, 1.2f));
		cover.transform.localScale = new Vector3(9, 9, 9);
		hud.hudCoverPrefab = cover;
		// The logo and tapToPlay are children at z -0.1, which puts them in front of their parent.
		GameObject coverElements = prefab(node("hudCoverElements", 0, 0, 0));
		MainMenuHUDElementsScript elements = coverElements.AddComponent<MainMenuHUDElementsScript>();
		elements.logo = sprite("logo", -8.5f, 1.5f, -0.1f, coverElements);
		elements.tapToPlay = text("tapToPlay", -8.5f, -2, -0.1f, coverElements);
		hud.hudCoverElementsPrefab = coverElements;

		GameObject sword = prefab(sprite("HUDSword", 0, 0, 0));
		sword.AddComponent<Animation>().AddClip("rotateSword", 0.5f);
		sword.AddComponent<HUDSword>().label = text("swordLabel", 0, 0, -0.1f, sword);
		hud.HUDSwordPrefab = sword;
		// text() returns the CCText, not its object, so .gameObject is needed to register the
		// prefab.
		hud.hitsLabelPrefab = prefab(text("hitsLabel", 0, 0, 0).gameObject);
		hud.redCoverPrefab = prefab(sprite("redCover", 0, 0, 0));
		// Alpha 0 makes the red cover start fully transparent.
		hud.redCoverPrefab.renderer.material.color = new Color(1, 0, 0, 0);
		GameObject levelComplete = prefab(node("levelCompleteAnimation", 0, 0, 0));
		LevelCompleteAnimation levelAnimation = levelComplete.AddComponent<LevelCompleteAnimation>();
		levelAnimation.sword1 = sprite("sword1", 0, 0, 0, levelComplete);
		levelAnimation.sword2 = sprite("sword2", 0, 0, 0, levelComplete);
		levelAnimation.sword1.AddComponent<Animation>().AddClip("rotateSword", 0.5f);
		levelAnimation.sword2.AddComponent<Animation>().AddClip("rotateSword", 0.5f);
		levelAnimation.label = text("levelLabel", 0, 0, 0, levelComplete);
		hud.levelCompleteAnimation = levelComplete;

		// The world, to the right of what the HUD camera sees.
		GameObject ninja = sprite("ninja", 20, 0, 0);
		// Every clip is added with a length of 1 second, and the Animation stub ends a clip once
		// its time reaches its length. Play looks each name up in a dictionary, so a name missing
		// from this list throws when played.
		Animation ninjaAnimation = ninja.AddComponent<Animation>();
		foreach (string clip in new string[] { "start", "ninja_sword_in", "ninja_sword_out", "menu_idle", "ninja_hit", "ninja_die",
			"level1_hit1", "level1_hit1_1", "level1_hit2", "level1_hit2_1", "level1_hit2_2", "level1_hit3", "level1_hit3_1",
			"level1_hit3_2", "level1_hit4", "level1_hit4_1", "level1_hit4_2" })
		{
			ninjaAnimation.AddClip(clip, 1f);
		}
		// The trigger box is 30 by 2 centred at (20, -5.5), so it spans x 5 to 35 and y -6.5 to
		// -4.5. Every path ends at y -5, inside it, and the splash prefab sits on its top edge at
		// y -4.5.
		GameObject water = node("water", 20, -5.5f, 0);
		Collider waterBox = water.AddComponent<Collider>();
		waterBox.size = new Vector3(30, 2, 10);
		waterBox.isTrigger = true;
		water.AddComponent<WaterScript>().waterSplashEffect = prefab(sprite("waterSplash", 20, -4.5f, 0));
		MoonAndSunScript moon = sprite("moon", 26, 3, 5).AddComponent<MoonAndSunScript>();
		moon.play = true;

		// Clock, GameMainScript and EnemySubWave share one object. The HUD fields wired below
		// already exist because the HUD is built above.
		GameObject main = node("GameMain", 0, 0, 0);
		main.AddComponent<Clock>();
		GameMainScript game = main.AddComponent<GameMainScript>();
		game.enemySubWaveScript = main.AddComponent<EnemySubWave>();
		game.player = ninja;
		game.healthBar = hud.bar;
		game.totalPointsText = hud.pointsText;
		game.hudScript = hud;
		game.moonScript = moon;
		game.cloudScript = sprite("cloud", 16, 4, 5).AddComponent<CloudScript>();
		game.treeObject = sprite("tree", 27, -2, 5);
		game.poofEffect1 = prefab(sprite("poofEffect1", 0, 0, 0));
		game.poofEffect2 = prefab(sprite("poofEffect2", 0, 0, 0));
		// The third poof is a plain node, not a sprite. Its SecondPoofEffect gets a list of two
		// child ParticleEmitters.
		game.poofEffect3 = prefab(node("poofEffect3", 0, 0, 0));
		SecondPoofEffect secondPoof = game.poofEffect3.AddComponent<SecondPoofEffect>();
		secondPoof.emittersList = new List<ParticleEmitter>();
		for (int i = 1; i <= 2; i++)
		{
			secondPoof.emittersList.Add(node("emitter" + i, 0, 0, 0, game.poofEffect3).AddComponent<ParticleEmitter>());
		}
		game.takeAHitEffect = prefab(sprite("takeAHitEffect", 0, 0, 0));
		// Emitters start at x 20 ± 8. For TOP_LEFT, side -1 and y 4 give nodes (12, 4), (16, 2),
		// (19, 0.5) and (21, -5): the fish crosses over the ninja at x 20 and lands in the water
		// on the far side.
		game.emiterPointTopLeftPath = path(ENEMY_DIRECTIONS.TOP_LEFT, -1, 4);
		game.emiterPointTopRightPath = path(ENEMY_DIRECTIONS.TOP_RIGHT, 1, 4);
		game.emiterPointDownLeftPath = path(ENEMY_DIRECTIONS.DOWN_LEFT, -1, -3);
		game.emiterPointDownRightPath = path(ENEMY_DIRECTIONS.DOWN_RIGHT, 1, -3);

		NinjaData data = node("NinjaData", 0, 0, 0).AddComponent<NinjaData>();
		// The XML is read from beside the executable, and a missing file makes File.ReadAllText
		// throw, stopping the build here.
		data.xmlData = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "ninjaData.xml")));
		data.ENEMIES_LIST.Add(fish("smallFish"));
		data.ENEMIES_LIST.Add(fish("bigFish"));

		SoundManager sounds = node("SoundManager", 0, 0, 0).AddComponent<SoundManager>();
		// Each public AudioClip field gets a clip named after the field. Each List<AudioClip>
		// field gets two clips, the field name plus "1" and "2", and fields of other types are
		// left alone.
		foreach (var field in typeof(SoundManager).GetFields())
		{
			if (field.FieldType == typeof(AudioClip))
			{
				field.SetValue(sounds, clip(field.Name));
			}
			else if (field.FieldType == typeof(List<AudioClip>))
			{
				field.SetValue(sounds, new List<AudioClip> { clip(field.Name + "1"), clip(field.Name + "2") });
			}
		}
		// GameMainMusicManager.Awake copies music into its AudioSource, so the clip must be set
		// before that Awake runs.
		node("GameMainMusicManager", 0, 0, 0).AddComponent<GameMainMusicManager>().music = clip("music");
		DayNightManager dayNight = node("DayNightManager", 0, 0, 0).AddComponent<DayNightManager>();
		// At z -1 the overlay is in front of the world at z 0, and alpha 0 starts the scene in
		// daytime. changeDayTime tweens this alpha to 1 or 0.
		dayNight.nightOverlay = sprite("nightOverlay", 20, 0, -1);
		dayNight.nightOverlay.renderer.material.color = new Color(0, 0, 0.2f, 0);
		PopupManager popups = node("PopupManager", 0, 0, 0).AddComponent<PopupManager>();
		popups.pausePopupPrefab = pausePopup();
		popups.resultScreenPopupPrefab = resultScreenPopup();
		// One InteractionUtils is enough, because its Update dispatches the presses for every
		// registered object.
		node("InteractionUtils", 0, 0, 0).AddComponent<InteractionUtils>();

		// This runs last, after every field is assigned.
		Engine.StartScene();
	}

	/// <summary>
	/// The 15 by 10 background matches the HUD area. The X sprites at z -0.2 sit in front of their
	/// buttons at -0.1.
	/// </summary>
	private static GameObject pausePopup()
	{
		GameObject popup = prefab(node("pausePopup", 0, 0, 0));
		PauseScreenPopup script = popup.AddComponent<PauseScreenPopup>();
		script.background = button("background", 0, 0, 0, 15, 10, popup);
		script.mainMenuBtn = button("mainMenuBtn", 6, 2, -0.1f, 1, 0.6f, popup);
		script.mainMenuBtn.AddComponent<HUDButtonMainMenu>();
		script.soundBtn = button("soundBtn", 6, 1, -0.1f, 0.6f, 0.6f, popup);
		script.soundBtn.AddComponent<HUDButtonSound>().buttonX = sprite("soundX", 6, 1, -0.2f, popup);
		script.musicBtn = button("musicBtn", 6, 0, -0.1f, 0.6f, 0.6f, popup);
		script.musicBtn.AddComponent<HUDButtonMusic>().buttonX = sprite("musicX", 6, 0, -0.2f, popup);
		script.tapToResumeText = text("tapToResumeText", 0, -4, -0.1f, popup);
		return popup;
	}

	/// <summary>
	/// Labels sit at x -2 and their values at x 2 on the result panel. tryAgainLabelButton is a
	/// child of the try-again button, so it moves with it.
	/// </summary>
	private static GameObject resultScreenPopup()
	{
		GameObject popup = prefab(node("resultScreenPopup", 0, 0, 0));
		ResultScreenPopup script = popup.AddComponent<ResultScreenPopup>();
		script.background = button("resultBackground", 0, 0, 0, 15, 10, popup);
		script.resultScreenBackground = sprite("resultScreenBackground", 0, 0, -0.1f, popup);
		script.tryAgainButton = button("tryAgainButton", 0, -4, -0.2f, 2, 0.6f, popup);
		script.mainMenuButton = button("mainMenuButton", 6, -4, -0.2f, 2, 0.6f, popup);
		script.leaderboardButton = button("leaderboardButton", -6, -4, -0.2f, 2, 0.6f, popup);
		script.tryAgainLabelButton = text("tryAgainLabelButton", 0, 0, -0.1f, script.tryAgainButton);
		GameObject panel = script.resultScreenBackground;
		script.SCOREText = text("SCOREText", 0, 3, -0.2f, panel);
		script.totalPointsText = text("totalPointsText", 0, 2.2f, -0.2f, panel);
		script.timeLabelText = text("timeLabelText", -2, 1.2f, -0.2f, panel);
		script.timeText = text("timeText", 2, 1.2f, -0.2f, panel);
		script.fishLabelText = text("fishLabelText", -2, 0.4f, -0.2f, panel);
		script.fishText = text("fishText", 2, 0.4f, -0.2f, panel);
		script.multiplierLabelText = text("multiplierLabelText", -2, -0.4f, -0.2f, panel);
		script.multiplierText = text("multiplierText", 2, -0.4f, -0.2f, panel);
		script.newHighscoreText = text("newHighscoreText", 0, -1.5f, -0.2f, panel);
		return popup;
	}

	/// <summary>A fish path from its emitter point over the ninja into the water; side -1 is left.</summary>
	private static GameObject path(ENEMY_DIRECTIONS direction, float side, float startY)
	{
		// With no parent, the emitter's local position is also its world position, which becomes
		// the path's first node.
		GameObject emitter = node(direction.ToString(), 20 + side * 8, startY, 0);
		iTweenPath path = emitter.AddComponent<iTweenPath>();
		// The name must equal direction.ToString(), because EnemyBehaviour finds its path with
		// iTweenPath.GetPath of that string.
		path.pathName = direction.ToString();
		path.nodes.Add(emitter.transform.position);
		path.nodes.Add(new Vector3(20 + side * 4, startY / 2, 0));
		path.nodes.Add(new Vector3(20 + side, 0.5f, 0));
		// The last node mirrors the start side: x 20 - side at y -5, inside the water trigger.
		path.nodes.Add(new Vector3(20 - side, -5, 0));
		return emitter;
	}

	private static GameObject fish(string name)
	{
		// Each fish prefab gets a Collider and an EnemyBehaviour.
		GameObject fish = prefab(sprite(name, 0, 0, 0));
		fish.AddComponent<Collider>();
		fish.AddComponent<EnemyBehaviour>();
		return fish;
	}

	private static AudioClip clip(string name)
	{
		// A clip carries only its name, which the audio stub prints.
		return new AudioClip { name = name };
	}

	private static GameObject prefab(GameObject go)
	{
		Engine.MakePrefab(go);
		return go;
	}

	/// <summary>An object at a local position under parent (or the scene).</summary>
	private static GameObject node(string name, float x, float y, float z, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		// The parent is set before localPosition, so x, y and z are taken relative to the parent.
		if (parent != null)
		{
			go.transform.parent = parent.transform;
		}
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	private static GameObject sprite(string name, float x, float y, float z, GameObject parent = null)
	{
		GameObject go = node(name, x, y, z, parent);
		// The Renderer provides the material whose colour alpha the fades and Program.show read.
		go.AddComponent<Renderer>();
		return go;
	}

	private static GameObject button(string name, float x, float y, float z, float width, float height, GameObject parent = null)
	{
		GameObject go = sprite(name, x, y, z, parent);
		// The collider is a thin width by height slab with depth 0.01, which the tap raycasts hit.
		go.AddComponent<Collider>().size = new Vector3(width, height, 0.01f);
		return go;
	}

	private static CCText text(string name, float x, float y, float z, GameObject parent = null)
	{
		GameObject go = node(name, x, y, z, parent);
		go.AddComponent<CCTextProperties>();
		return go.AddComponent<CCText>();
	}
}
