/*
 * Static helpers: seconds elapsed since a fixed UTC moment, in-place shuffles of object arrays,
 * with or without seeding Unity's global random, and camera lookup by name.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class Utils : MonoBehaviour
{
	private static Camera res;
	
	public Utils ()
	{	
	}
	
	public static double getTimeStamp()
	{
		DateTime zuluTime  = new DateTime(1970, 1, 1, 8, 0, 0, DateTimeKind.Utc);
        double timestamp  = (DateTime.UtcNow - zuluTime ).TotalSeconds;
				
		return timestamp;
	}
	
	public static Object[] randomizeBuiltinArray(Object[] arr, int seed)
	{	
    	// Sets Unity's global seed, so the same seed and array length always give the same order,
    	// and later Random calls elsewhere continue from this seed.
    	UnityEngine.Random.seed = seed;
        for (int i = arr.Length - 1; i > 0; i--)
		{
            // rnd falls in 0 to i, so every order is possible. The array is shuffled in place and
            // also returned.
            int rnd = UnityEngine.Random.Range(0, i + 1);
            Object tempGO = arr[i];
            arr[i] = arr[rnd];
            arr[rnd] = tempGO;
        }
		
		return arr;
	}
	
	public static Object[] randomizeBuiltinArray(Object[] arr)
	{	
        for (int i = arr.Length - 1; i > 0; i--)
		{
            int rnd = UnityEngine.Random.Range(0, i + 1);
            Object tempGO = arr[i];
            arr[i] = arr[rnd];
            arr[rnd] = tempGO;
        }
		
		return arr;
	}
	
	public static Camera getCamera(string name)
	{
		res = null;
		Camera[] allCameras = Camera.allCameras;
		// Every camera is checked, so the last match wins when names repeat. If none matches, null
		// is returned after a warning.
		foreach (Camera camera in allCameras)
		{
			if(camera.name == name)
			{
				res = camera;
			}
		}
		if(res == null)
		{
			Debug.LogWarning("_-_-_ NO CAMERA _-_-_-_ ::: " + name + " ::::: " + Application.loadedLevelName);
		}
		
		return res;
	}
}
