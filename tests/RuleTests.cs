/*
 * Checks the rules under the jobs by calling the game's scripts directly: NinjaData's parsing and
 * copying of waves, the subwave countdown, when a strike can land, the health clamp, and
 * aggression targets and multipliers. Each test still runs on a fresh scene from the Play base
 * class, so the instances it reaches are that scene's. Disposal fails any test that leaves an
 * [exception] line in the output.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : Play
{
	[Fact]
	public void ninjaDataPadsTheSubwavesMapsDirectionsAndCopiesWavesApart()
	{
		// The last wave is type="bigFish,smallFish" number="3" directions="1234".
		Hashtable wave = NinjaData.enemyWavesList[2];
		// A single number and direction string is repeated for each listed type, so both types get
		// 3 fish and all four directions.
		Hashtable subwave = (wave["subwaves"] as List<Hashtable>)[0];
		List<string> allFour = new List<string> { "1", "2", "3", "4" };
		Assert.Equal(new List<string> { "3", "3" }, subwave["enemyNumbers"]);
		Assert.Equal(new List<List<string>> { allFour, allFour }, subwave["enemyDirections"]);
		// An unrecognised direction string such as x comes out as DOWN_RIGHT.
		Assert.Equal(new List<ENEMY_DIRECTIONS> { ENEMY_DIRECTIONS.TOP_LEFT, ENEMY_DIRECTIONS.TOP_RIGHT, ENEMY_DIRECTIONS.DOWN_LEFT, ENEMY_DIRECTIONS.DOWN_RIGHT },
			NinjaData.instance.convertListStrToDirections(new List<string> { "1", "2", "3", "x" }));
		Assert.Equal(34, NinjaData.instance.getEnemy("bigFish")["damage"]);

		// The copy's subwave lists are separate: changing its numbers and clearing its directions
		// leaves the source unchanged. emitTime stays the string read from the data.
		Hashtable copy = NinjaData.instance.deepCopyEnemyWaveHashtable(wave);
		Hashtable copiedSubwave = (copy["subwaves"] as List<Hashtable>)[0];
		(copiedSubwave["enemyNumbers"] as List<string>)[0] = "0";
		(copiedSubwave["enemyDirections"] as List<List<string>>)[0].Clear();
		Assert.Equal("3", (subwave["enemyNumbers"] as List<string>)[0]);
		Assert.Equal(allFour, (subwave["enemyDirections"] as List<List<string>>)[0]);
		Assert.Equal("1.5", copy["emitTime"]);
	}

	[Fact]
	public void aSubwaveCountsItsFishDownWithTheirOwnDirections()
	{
		// The second wave is type="smallFish,bigFish" number="3,2" directions="13,24".
		Hashtable source = (NinjaData.enemyWavesList[1]["subwaves"] as List<Hashtable>)[0];
		EnemySubWave subWave = GameMainScript.instance.enemySubWaveScript;
		// initialize totals 3 + 2 = 5 fish. Each getEnemy draws one fish and lowers the count, and
		// the source's enemyNumbers list is left as it was.
		subWave.initialize(source);
		Assert.Equal(5, subWave.getEnemyCount());
		int small = 0;
		for (int i = 0; i < 5; i++)
		{
			Hashtable enemy = subWave.getEnemy();
			bool isSmall = (string)enemy["id"] == "smallFish";
			small += isSmall ? 1 : 0;
			// Small fish carry directions 13 split into 1 and 3, and big fish carry 24 split into
			// 2 and 4.
			Assert.Equal(isSmall ? new List<string> { "1", "3" } : new List<string> { "2", "4" }, enemy["directions"]);
		}
		Assert.Equal(3, small);
		Assert.Equal(0, subWave.getEnemyCount());
		Assert.Equal(new List<string> { "3", "2" }, source["enemyNumbers"]);
	}

	[Fact]
	public void aStrikeMissesAFishBeforeItsSlowPartAndAfterItHitTheNinja()
	{
		GameObject target = firstFish();
		EnemyBehaviour script = target.GetComponent<EnemyBehaviour>();
		// A hit registered 0.1 seconds into the fish's flight does not destroy it.
		script.registerHit(0.1f);
		wait(0.2f);
		Assert.True(target);
		for (int i = 0; i < 60 && !heard.Contains("[sound] fishImpactOnNinja"); i++)
		{
			wait(0.1f);
		}
		// After a fish has hit the ninja it is undestroyable: neither a hit nor destroyEnemy
		// removes it, and no points are scored.
		Assert.True(script.undestroyable);
		script.registerHit(0f);
		script.destroyEnemy();
		wait(0.1f);
		Assert.True(target);
		Assert.Equal("0", text("pointsText").Text);
	}

	[Fact]
	public void healthStaysBetweenZeroAndAHundred()
	{
		GameMainScript game = GameMainScript.instance;
		// setNinjaHealth clamps to the range 0 to 100, and at 100 the bar reaches scale 1 within
		// 0.6 seconds.
		game.setNinjaHealth(-20f);
		Assert.Equal(0f, game.currentNinjaHealth);
		game.setNinjaHealth(150f);
		Assert.Equal(100f, game.currentNinjaHealth);
		wait(0.6f);
		Assert.Equal(1f, find("healthBar").transform.localScale.x, 3);
	}

	[Fact]
	public void aggressionMultipliesPointsAndRaisesItsTargetFromTheSecondTime()
	{
		GameMainScript game = GameMainScript.instance;
		// Starting from a cleared game, enemyDestroyed is called directly in place of strikes.
		game.nullTheGame();
		for (int round = 1; round <= 3; round++)
		{
			// The combo target is 5 for the first two aggressions and 10 for the third.
			int target = (round < 3) ? 5 : 10;
			for (int i = 0; i < target; i++)
			{
				Assert.Equal(1f, Time.timeScale);
				game.enemyDestroyed(ENEMY_DIRECTIONS.TOP_LEFT, new GameObject("cut"), 10);
			}
			Assert.Equal(1.5f, Time.timeScale);
			int points = int.Parse(text("pointsText").Text);
			game.enemyDestroyed(ENEMY_DIRECTIONS.TOP_LEFT, new GameObject("cut"), 10);
			// During aggression a 10-point fish scores 10 << round: 20, then 40, then 80.
			Assert.Equal(points + (10 << round), int.Parse(text("pointsText").Text));
			// Aggression ends within 3.4 seconds and time returns to normal.
			wait(3.4f);
			Assert.Equal(1f, Time.timeScale);
			// The red cover fades out before the next round.
			wait(2.1f);
		}
	}
}
