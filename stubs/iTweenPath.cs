// Plain stand-in for the iTweenPath component, written from the game's calls: a named path of
// world points in the scene.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();

	private static Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>();

	private void Awake()
	{
		paths[pathName] = this;
	}

	/// <summary>The nodes of the live path of that name.</summary>
	public static Vector3[] GetPath(string requestedName)
	{
		return paths[requestedName].nodes.ToArray();
	}
}
