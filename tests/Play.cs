using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays a fresh scene from example/, as a player would: frames, taps and keys, with the
/// player settings in a temporary file and the console's output kept as what was heard.
/// </summary>
public abstract class Play : IDisposable
{
	private readonly TextWriter console = Console.Out;
	private readonly StringWriter output = new StringWriter();
	protected readonly string prefsFile = Path.GetTempFileName();

	protected Play()
	{
		Engine.Unload();
		File.Delete(prefsFile);
		PlayerPrefs.UseFile(prefsFile);
		UnityEngine.Random.seed = 7;
		Console.SetOut(output);
		GameScene.build();
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Assert.DoesNotContain("[exception]", heard);
		Engine.Unload();
		File.Delete(prefsFile);
	}

	protected string heard { get { return output.ToString(); } }

	protected int count(string line)
	{
		return (heard.Length - heard.Replace(line, "").Length) / line.Length;
	}

	protected void wait(float seconds) { Program.wait(seconds); }

	protected void tap(string name) { Program.tap(name); }

	protected void key(string name) { Program.run("key " + name); }

	protected static GameObject find(string name) { return Engine.LiveObjects().Find(go => go.name.StartsWith(name)); }

	protected static CCText text(string name) { return find(name).GetComponent<CCText>(); }

	protected static float alpha(string name) { return find(name).renderer.material.color.a; }

	protected static AudioSource music { get { return GameMainMusicManager.instance.audio; } }

	protected static GameObject fish() { return Engine.LiveObjects().FindLast(go => go.GetComponent<EnemyBehaviour>() != null); }

	/// <summary>Taps the cover and waits until the clock has started and fish come.</summary>
	protected void startGame()
	{
		tap("hudCover");
		wait(5f);
	}

	/// <summary>Taps the cover and waits until the first fish comes.</summary>
	protected GameObject firstFish()
	{
		tap("hudCover");
		for (int i = 0; i < 60 && fish() == null; i++)
		{
			wait(0.1f);
		}
		return fish();
	}

	/// <summary>Strikes every corner, then waits a second.</summary>
	protected void strikeAll()
	{
		foreach (string corner in new string[] { "topLeft", "topRight", "bottomLeft", "bottomRight" })
		{
			tap(corner);
		}
		wait(1f);
	}
}
