/*
 * Plays the scene end to end through the Play base class, one test per job a player can see. Each
 * test starts from a freshly built scene with Random seeded at 7 and an empty settings file,
 * drives it only with taps, keys and waits, and then checks on-screen text, renderer alpha, live
 * objects, Time.timeScale and the console lines collected as heard. Because count and Contains
 * read all output since the scene was built, sound and animation checks compare running totals
 * rather than single events. Some tests rebuild the scene partway with Engine.Unload and
 * GameScene.build to check what carries over into the new scene.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>One test a job of shared/GAPS.md, played through the scene of example/.</summary>
public class JobTests : Play
{
	[Fact]
	public void launchShowsTheMainMenuWithTheHudHidden()
	{
		// The HUD already reads the first of three waves before any tap, even while it is still
		// hidden.
		Assert.Equal("Wave: 1/3", text("wavesText").Text);
		// After 3.5 seconds, the HUD items must be fully transparent, the cover and logo opaque,
		// and the tap prompt partly faded, strictly between 0.01 and 0.99.
		wait(3.5f);
		foreach (string hidden in new string[] { "pointsText", "wavesText", "levelText", "pauseButton", "healthBar" })
		{
			Assert.Equal(0f, alpha(hidden));
		}
		Assert.Equal(1f, alpha("hudCover"));
		Assert.Equal(1f, alpha("logo"));
		Assert.Equal("Tap to play", text("tapToPlay").Text);
		Assert.InRange(alpha("tapToPlay"), 0.01f, 0.99f);
		// Counts are totals since launch: one drum sound after 3.5 seconds, and two after 9.5
		// seconds.
		Assert.Equal(1, count("[sound] drumsSound"));
		Assert.Equal(2, count("ninja plays menu_idle"));
		wait(6f);
		Assert.Equal(2, count("[sound] drumsSound"));
		// A device whose culture writes decimals with a comma reads the same data.
		CultureInfo culture = CultureInfo.CurrentCulture;
		// The culture is changed only around the rebuild, so the data loaded in GameScene.build is
		// parsed with comma decimals. It is restored straight after, so the rest of this test and
		// later tests run under the usual culture.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		Engine.Unload();
		GameScene.build();
		CultureInfo.CurrentCulture = culture;
		// Both values must match the decimal-point reading of the data.
		Assert.Equal(1.3f, NinjaData.MAX_MUSIC_PITCH);
		Assert.Equal(0.35f, (float)NinjaData.instance.getEnemy("smallFish")["startSlowMoving"]);
	}

	[Fact]
	public void tappingTheCoverStartsAGame()
	{
		// The gong sounds at the tap itself, before any time passes, and the cover is gone 0.6
		// seconds later.
		tap("hudCover");
		Assert.Contains("[sound] gongSound", heard);
		wait(0.6f);
		Assert.Null(find("hudCover"));
		Assert.Contains("[music] play music at pitch 1.00", heard);
		Assert.Contains("ninja plays start", heard);
		// Two seconds after the tap, the sword reads Ready and no fish exists yet. At 2.8 seconds
		// it reads Go! and a fish is live, so fish start coming with Go!.
		wait(1.4f);
		Assert.Equal("Ready", text("swordLabel").Text);
		Assert.Contains("[sound] katanaReadySound", heard);
		Assert.Contains("ninja plays ninja_sword_out", heard);
		Assert.Equal(1f, alpha("wavesText"));
		Assert.Null(fish());
		wait(0.8f);
		Assert.Equal("Go!", text("swordLabel").Text);
		Assert.Contains("[sound] katanaGoSound", heard);
		Assert.NotNull(fish());
		wait(2.5f);
		// The HUD sword object is gone 2.5 seconds after Go!.
		Assert.Null(find("HUDSword"));
		// Paused in the intro and back to the menu, the next game's sword stays until it says "Go!".
		for (int game = 0; game < 2; game++)
		{
			// Escape pauses the game. After 1.2 seconds, the pause popup's main-menu button is
			// tapped, and the cover tap starts the next intro.
			key("Escape");
			wait(1.2f);
			tap("mainMenuBtn");
			tap("hudCover");
			wait(1.6f);
		}
		// This is 2.9 seconds after the last cover tap, the same point at which the first game
		// showed Go!. The label must still exist after two intros were cut short.
		wait(1.3f);
		Assert.Equal("Go!", text("swordLabel").Text);
	}

	[Fact]
	public void wavesMoveOnAndTheLevelEnds()
	{
		startGame();
		// Strikes every corner for up to 60 rounds and stops once the wave counter changes. Each
		// round also checks the facing of every fish.
		for (int i = 0; i < 60 && text("wavesText").Text == "Wave: 1/3"; i++)
		{
			foreach (GameObject go in Engine.LiveObjects())
			{
				Vector3 p = go.transform.position;
				// An enemy above y -4 and outside the band from 19 to 21 must have a negative x
				// scale exactly when it is right of 21.
				if (go.GetComponent<EnemyBehaviour>() != null && p.y > -4f && (p.x > 21f || p.x < 19f))
				{
					Assert.Equal(p.x > 21f, go.transform.localScale.x < 0f);
				}
			}
			strikeAll();
		}
		Assert.Equal("Wave: 2/3", text("wavesText").Text);
		// Exactly seven emitEnemy invoke registrations are logged by the time the second wave
		// begins.
		Assert.Equal(7, count("register invoke emitEnemy"));
		// The second wave switches the day manager to night, and two more strike rounds let the
		// night overlay reach full alpha.
		Assert.Equal(DAY_TIME.NIGHT, DayNightManager.instance.timeOfTheDay);
		strikeAll();
		strikeAll();
		Assert.Equal(1f, alpha("nightOverlay"));
		for (int i = 0; i < 60 && text("levelText").Text == "Level: 1"; i++)
		{
			strikeAll();
		}
		Assert.Equal("Level: 2", text("levelText").Text);
		Assert.Equal("Level 2", text("levelLabel").Text);
		// At 1.5 seconds into the new level, both swords play rotateSword and the wave counter is
		// back to 1/3. After 4.5 more seconds, the next-level call is logged, the multiplier is
		// 1.5, the health bar is full and a fish is live.
		wait(1.5f);
		Assert.Contains("sword1 plays rotateSword", heard);
		Assert.Contains("sword2 plays rotateSword", heard);
		Assert.Equal("Wave: 1/3", text("wavesText").Text);
		wait(4.5f);
		Assert.Contains("CALL NEXT LEVEL", heard);
		Assert.Equal(1.5f, GameMainScript.instance.currentGameCompleteMultiplier);
		Assert.Equal(1f, find("healthBar").transform.localScale.x);
		Assert.NotNull(fish());
	}

	[Fact]
	public void aStrikeCutsTheFishInItsSlowPart()
	{
		// firstFish returns as soon as a fish exists, so start is near its spawn point. Its side
		// of x 20 and the sign of its y pick the corner to tap.
		GameObject target = firstFish();
		Vector3 start = target.transform.position;
		string corner = (start.y > 0f ? "top" : "bottom") + (start.x < 20f ? "Left" : "Right");
		wait(1f);
		tap(corner);
		// Corner names become sound suffixes with bottom turned into Down, so bottomLeft is heard
		// as ninjaHitDownLeft. Hit animations are numbered 1 to 4 in the order topLeft, topRight,
		// bottomLeft, bottomRight.
		string hit = corner.Replace("bottom", "Down").Replace("top", "Top");
		Assert.Contains("[sound] ninjaHit" + hit, heard);
		Assert.Matches("ninja plays level1_hit" + (corner == "topLeft" ? 1 : corner == "topRight" ? 2 : corner == "bottomLeft" ? 3 : 4), heard);
		wait(0.6f);
		// Assert.False on a GameObject uses Unity's destroyed-object test, so the cut fish must be
		// gone 0.6 seconds after the tap.
		Assert.False(target);
		Assert.NotNull(find("poofEffect1"));
		Assert.NotNull(find("poofEffect3"));
		Assert.Contains("[sound] fishCutOutSounds", heard);
		// One cut scores either 10 or 25.
		Assert.Matches("^(10|25)$", text("pointsText").Text);
		// The counter shows the first hit of a target of 5, the same first combo target that
		// RuleTests drives to aggression.
		Assert.Equal("1 hits/ 5", text("hitsLabel").Text);
		// A single hit raises the music pitch to 1.06, checked to three decimals.
		Assert.Equal(1.06f, music.pitch, 3);
		wait(1f);
		Assert.Null(find("poofEffect1"));
		Assert.Null(find("hitsLabel"));
	}

	[Fact]
	public void aComboReachingItsTargetTurnsOnAggressionMode()
	{
		startGame();
		// Strikes for up to 40 rounds until time speeds up. Aggression shows as timeScale and
		// pitch both at 1.5, with the red cover partly visible.
		for (int i = 0; i < 40 && Time.timeScale == 1f; i++)
		{
			strikeAll();
		}
		Assert.Equal(1.5f, Time.timeScale);
		Assert.Equal(1.5f, music.pitch);
		Assert.InRange(alpha("redCover"), 0.01f, 1f);
		// Polls every quarter second, for five seconds at most, until both values return to 1.
		for (int i = 0; i < 20 && Time.timeScale != 1f; i++)
		{
			wait(0.25f);
		}
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1f, music.pitch);
		wait(2.1f);
		Assert.Null(find("redCover"));
	}

	[Fact]
	public void fishThatGetThroughHurtTheNinjaUntilHeDies()
	{
		startGame();
		// One strike round leaves a raised pitch and a score to compare later. After that, nothing
		// is struck, so fish reach the ninja.
		strikeAll();
		string points = text("pointsText").Text;
		Assert.True(music.pitch > 1f);
		int impacts = count("[sound] fishImpactOnNinja");
		float health = find("healthBar").transform.localScale.x;
		// Polls every 0.1 seconds, for up to six seconds, until the impact count rises above the
		// count taken before.
		for (int i = 0; i < 60 && count("[sound] fishImpactOnNinja") == impacts; i++)
		{
			wait(0.1f);
		}
		Assert.Contains("ninja plays ninja_hit", heard);
		Assert.Equal(1f, music.pitch);
		wait(0.6f);
		// Rounded to two places, the bar loses 0.2 or 0.34 of its width. 0.34 matches the bigFish
		// damage of 34 read in RuleTests, since the bar is at scale 1 for 100 health.
		Assert.Contains((float)System.Math.Round(health - find("healthBar").transform.localScale.x, 2), new float[] { 0.2f, 0.34f });
		wait(1.5f);
		Assert.Contains("[sound] fishImpactOnWater", heard);
		Assert.NotNull(find("waterSplash"));
		// Waits up to 30 seconds, in half-second steps, for the death sound.
		for (int i = 0; i < 60 && !heard.Contains("[sound] ninjaDie"); i++)
		{
			wait(0.5f);
		}
		Assert.Contains("ninja plays ninja_die", heard);
		// At death the bar is empty, no fish is left and the score is unchanged. The result popup
		// appears only a second later.
		Assert.Equal(0f, find("healthBar").transform.localScale.x, 2);
		Assert.Null(fish());
		Assert.Equal(points, text("pointsText").Text);
		Assert.Null(find("resultScreenPopup"));
		wait(1f);
		Assert.NotNull(find("resultScreenPopup"));
	}

	[Fact]
	public void theResultScreenShowsTheGameAndKeepsTheBestScore()
	{
		startGame();
		strikeAll();
		strikeAll();
		strikeAll();
		string points = text("pointsText").Text;
		for (int i = 0; i < 80 && find("resultScreenPopup") == null; i++)
		{
			wait(0.5f);
		}
		// SCOREText starts transparent. After 3.5 seconds, the popup shows the HUD score as total
		// points, a time under one minute as mm:ss, a nonzero fish count and a fully visible x0
		// multiplier.
		Assert.Equal(0f, alpha("SCOREText"));
		wait(3.5f);
		Assert.Equal(points, text("totalPointsText").Text);
		Assert.Matches("^00:[0-5][0-9]$", text("timeText").Text);
		Assert.NotEqual("0", text("fishText").Text);
		Assert.Equal("x0", text("multiplierText").Text);
		Assert.Equal(1f, alpha("multiplierText"));
		// The constructor deleted the prefs file, so the first score is a new highscore and is
		// saved in that file as highscore=points.
		Assert.Equal("New highscore!", text("newHighscoreText").Text);
		Assert.InRange(alpha("newHighscoreText"), 0.01f, 0.99f);
		Assert.Contains("highscore=" + points, File.ReadAllText(prefsFile));
		tap("leaderboardButton");
		Assert.Contains("LEADERBOARD", heard);
		// Try again restarts at once: within 0.1 seconds the popup is gone and start has played a
		// second time.
		tap("tryAgainButton");
		wait(0.1f);
		Assert.Null(find("resultScreenPopup"));
		Assert.Equal(2, count("ninja plays start"));
		for (int i = 0; i < 80 && find("resultScreenPopup") == null; i++)
		{
			wait(0.5f);
		}
		wait(3.5f);
		// The second game has no strikes, so the text shows the first game's score as the standing
		// highscore on its second line, fully opaque instead of pulsing.
		Assert.Equal("Highscore / " + points, text("newHighscoreText").Text.Replace("\n", " / "));
		Assert.Equal(1f, alpha("newHighscoreText"));
		tap("mainMenuButton");
		wait(0.6f);
		Assert.Null(find("resultScreenPopup"));
		Assert.Equal(1f, alpha("hudCover"));
	}

	[Fact]
	public void pauseStopsTimeUntilTheGameResumes()
	{
		startGame();
		// Pausing sets timeScale to 0 at once. Fish stay in place over 1.2 seconds and the music
		// drops to 0.3 volume.
		tap("pauseButton");
		Assert.Equal(0f, Time.timeScale);
		GameObject moving = fish();
		Vector3 position = moving.transform.position;
		wait(1.2f);
		Assert.Equal(position, moving.transform.position);
		Assert.Equal(0.3f, music.volume, 3);
		Assert.Equal("Tap to resume", text("tapToResumeText").Text);
		// Tapping the background resumes gradually: after one second timeScale is between 0.3 and
		// 0.7, and after 2.1 seconds it is back to 1 with full volume and no popup.
		tap("background");
		wait(1f);
		Assert.InRange(Time.timeScale, 0.3f, 0.7f);
		wait(1.1f);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1f, music.volume);
		Assert.Null(find("pausePopup"));
		// Escape pauses immediately, the Menu key brings the game back to speed within 2.1
		// seconds, and an application pause opens the pause popup.
		key("Escape");
		Assert.Equal(0f, Time.timeScale);
		key("Menu");
		wait(2.1f);
		Assert.Equal(1f, Time.timeScale);
		Engine.ApplicationPause(true);
		Assert.Equal(0f, Time.timeScale);
		Assert.NotNull(find("pausePopup"));
	}

	[Fact]
	public void soundAndMusicSwitchesFlipAndPersist()
	{
		startGame();
		tap("pauseButton");
		wait(1.2f);
		// The X marks show that a switch is off: hidden at first, shown after each button is
		// tapped. Turning the music off logs a pause.
		Assert.False(find("soundX").renderer.enabled);
		tap("soundBtn");
		tap("musicBtn");
		Assert.True(find("soundX").renderer.enabled);
		Assert.True(find("musicX").renderer.enabled);
		Assert.Contains("[music] pause music", heard);
		tap("background");
		// With sound off, five seconds of play add no [sound] lines.
		int sounds = count("[sound]");
		wait(5f);
		Assert.Equal(sounds, count("[sound]"));
		// The rebuild reuses the same prefs file, and the console output is not cleared. The
		// single play line is therefore the first game's, so the second game starts with music off
		// and its X still shown. Tapping musicBtn turns the music back on.
		Engine.Unload();
		PlayerPrefs.UseFile(prefsFile);
		GameScene.build();
		startGame();
		Assert.Equal(1, count("[music] play"));
		tap("pauseButton");
		wait(0.1f);
		Assert.True(find("musicX").renderer.enabled);
		tap("musicBtn");
		Assert.Equal(2, count("[music] play music"));
		Assert.False(find("musicX").renderer.enabled);
	}

	[Fact]
	public void mainMenuFromPauseClearsTheGame()
	{
		startGame();
		strikeAll();
		tap("pauseButton");
		wait(1.2f);
		// Cut sounds are counted after pausing, so clearing the game must remove its fish without
		// logging another cut.
		int cuts = count("[sound] fishCutOut");
		tap("mainMenuBtn");
		wait(0.6f);
		Assert.Null(fish());
		Assert.Equal(cuts, count("[sound] fishCutOut"));
		// Back at the menu, the score is 0, time runs at normal speed, the music is stopped, the
		// cover is shown and the HUD is hidden. A new tap plays the gong a second time.
		Assert.Equal("0", text("pointsText").Text);
		Assert.Equal(1f, Time.timeScale);
		Assert.Contains("[music] stop music", heard);
		Assert.Equal(1f, alpha("hudCover"));
		Assert.Equal(0f, alpha("wavesText"));
		tap("hudCover");
		Assert.Equal(2, count("[sound] gongSound"));
	}

	[Fact]
	public void escapeInTheMainMenuQuits()
	{
		// Escape with no game running sets the quit request instead of pausing.
		Assert.False(Application.quitRequested);
		key("Escape");
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void hudAlignPlacesObjectsAtTheHudCameraEdges()
	{
		// World positions are checked to three decimals, once in the menu and once inside the
		// pause popup.
		Vector3 pauseButton = find("pauseButton").transform.position;
		Assert.Equal(-1.6f, pauseButton.x, 3);
		Assert.Equal(4.4f, pauseButton.y, 3);
		startGame();
		tap("pauseButton");
		wait(1.2f);
		Vector3 mainMenu = find("mainMenuBtn").transform.position;
		Assert.Equal(-1.5f, mainMenu.x, 3);
		Assert.Equal(3.1f, mainMenu.y, 3);
	}

	[Fact]
	public void theMoonRisesAndStartsAgainAtTheBottom()
	{
		// After 30 seconds the moon is at y 4.44. After 27 more seconds it is back low, between
		// -4.3 and -4.
		wait(30f);
		Assert.Equal(4.44f, find("moon").transform.position.y, 2);
		wait(27f);
		Assert.InRange(find("moon").transform.position.y, -4.3f, -4f);
	}

	[Fact]
	public void helpersServeOtherCode()
	{
		// Scene enum values map to scene names. getCamera looks a camera up by object name and
		// gives null for an unknown name.
		Assert.Equal("GameScene", Scenes.getScene(ScenesList.GAME_SCENE));
		Assert.Equal("TheFirstScene", Scenes.getScene(ScenesList.THE_FIRST));
		Assert.Same(GameScene.hudCam.GetComponent<Camera>(), Utils.getCamera("HUDCam"));
		Assert.Null(Utils.getCamera("nothing"));
		// Both shuffles give each of the six orders of three items.
		Object[] items = { new Material(), new Material(), new Material() };
		// Each result is encoded by original indexes, such as 2,0,1, and a clone is shuffled so
		// items keeps the reference order. Sixty tries must reach all 3! = 6 orders.
		HashSet<string> seeded = new HashSet<string>(), unseeded = new HashSet<string>();
		for (int seed = 0; seed < 60; seed++)
		{
			seeded.Add(string.Join(",", System.Array.ConvertAll(Utils.randomizeBuiltinArray((Object[])items.Clone(), seed), item => System.Array.IndexOf(items, item))));
			unseeded.Add(string.Join(",", System.Array.ConvertAll(Utils.randomizeBuiltinArray((Object[])items.Clone()), item => System.Array.IndexOf(items, item))));
		}
		Assert.Equal(6, seeded.Count);
		Assert.Equal(6, unseeded.Count);
		// getTimeStamp must be 28800 seconds (eight hours) behind UTC Unix time, with one second
		// of slack either side.
		Assert.InRange(Utils.getTimeStamp() - System.DateTimeOffset.UtcNow.ToUnixTimeSeconds(), -28801, -28799);
		// GetBool returns the default for an unset key, and a stored false reads back false over a
		// true default.
		Assert.True(PlayerPrefsProxy.GetBool("unset", true));
		PlayerPrefsProxy.SetBool("flag", false);
		Assert.False(PlayerPrefsProxy.GetBool("flag", true));
		NinjaData data = NinjaData.instance;
		// stringToArrayList splits on commas without keeping the space. stringTo2DArrayList splits
		// on commas and then into single characters, so 12,3 gives [[1,2],[3]].
		Assert.Equal(new List<string> { "a", "b" }, data.stringToArrayList("a, b"));
		Assert.Equal(new List<List<string>> { new List<string> { "1", "2" }, new List<string> { "3" } }, data.stringTo2DArrayList("12,3"));
		// 4 maps to DOWN_RIGHT, and 9, outside 1 to 4, comes out as TOP_RIGHT.
		Assert.Equal(ENEMY_DIRECTIONS.DOWN_RIGHT, data.convertIntToDirection(4));
		Assert.Equal(ENEMY_DIRECTIONS.TOP_RIGHT, data.convertIntToDirection(9));
	}
}
