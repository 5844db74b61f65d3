using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The fish left in the current subwave. Its lists are copies, so counting down leaves
/// NinjaData's waves alone.
/// </summary>
public class EnemySubWave : MonoBehaviour
{
	private List<string> enemyTypes = new List<string>();
	private List<string> enemyNumbers = new List<string>();
	private List<List<string>> enemyDirections = new List<List<string>>();

	public void initialize(Hashtable subwave)
	{
		enemyTypes = new List<string>(subwave["enemyTypes"] as List<string>);
		enemyNumbers = new List<string>(subwave["enemyNumbers"] as List<string>);
		enemyDirections = new List<List<string>>();
		foreach (List<string> directions in subwave["enemyDirections"] as List<List<string>>)
		{
			enemyDirections.Add(new List<string>(directions));
		}
	}

	/// <summary>
	/// Takes a random type that has fish left and counts it down.
	/// </summary>
	public Hashtable getEnemy()
	{
		List<int> typesLeft = new List<int>();
		for (int i = 0; i < enemyTypes.Count; i++)
		{
			if (int.Parse(enemyNumbers[i]) > 0)
			{
				typesLeft.Add(i);
			}
		}

		int index = typesLeft[UnityEngine.Random.Range(0, typesLeft.Count)];
		enemyNumbers[index] = (int.Parse(enemyNumbers[index]) - 1).ToString();

		return new Hashtable() { { "id", enemyTypes[index] }, { "directions", enemyDirections[index] } };
	}

	public int getEnemyCount()
	{
		int count = 0;
		foreach (string number in enemyNumbers)
		{
			count += int.Parse(number);
		}
		return count;
	}

	public void dispose()
	{
		enemyTypes.Clear();
		enemyNumbers.Clear();
		enemyDirections.Clear();
	}
}
