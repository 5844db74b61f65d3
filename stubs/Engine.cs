// Plain stand-in for the Unity engine: the part of the player that loads a scene and runs its
// frames, for example/ and the tests. Not Unity's API; Unity does this itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float due;
			public float rate;

			public Invocation(MonoBehaviour owner, string method, float delay, float rate)
			{
				this.owner = owner;
				this.method = method;
				this.due = Time.time + delay;
				this.rate = rate;
			}
		}

		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float resumeAt;
			public int frame;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> pendingDestroy = new List<Object>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<Routine> routines = new List<Routine>();
		private static HashSet<Tuple<Collider, Collider>> overlaps = new HashSet<Tuple<Collider, Collider>>();
		private static Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();
		private static bool sceneStarted;
		private static int frameCount;

		/// <summary>Marks an object built in code as a prefab: inert, and only copied by Instantiate.</summary>
		public static void MakePrefab(GameObject go) { go.prefab = true; }

		/// <summary>The objects in the scene, prefabs left out, for the host.</summary>
		public static List<GameObject> LiveObjects() { return objects.FindAll(go => go.live); }

		/// <summary>Runs every Awake, then every Start, as when Unity loads a scene.</summary>
		public static void StartScene()
		{
			sceneStarted = true;
			foreach (MonoBehaviour script in liveScripts()) awakeIfLive(script);
			runStarts();
		}

		/// <summary>One frame of the given unscaled length.</summary>
		public static void Step(float seconds)
		{
			frameCount++;
			Time.unscaledDeltaTime = seconds;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;

			runStarts();
			foreach (MonoBehaviour script in liveScripts())
			{
				// Every started script gets Update here. The stub has no enabled flag to skip, and
				// it calls neither FixedUpdate nor LateUpdate, which Unity does call.
				if (script.started && !script.destroyed) call(script, "Update", null, false);
			}
			foreach (GameObject go in objects.ToArray())
			{
				if (go.live) foreach (Component c in go.components.ToArray()) c.tick();
			}
			runInvokes();
			runRoutines();
			// Only the trigger's own object gets OnTriggerEnter, once for each new overlap, and
			// nothing is sent while the overlap goes on or when it ends. Unity also sends it to
			// the other collider's object, sends OnTriggerStay and OnTriggerExit, and handles
			// triggers before Update, not after.
			runTriggers();
			destroyPending();
			Input.clear();
		}

		/// <summary>Sends OnApplicationPause to every script, as the player does when the app is paused.</summary>
		public static void ApplicationPause(bool pauseState)
		{
			foreach (MonoBehaviour script in liveScripts()) call(script, "OnApplicationPause", pauseState, true);
		}

		/// <summary>Destroys everything, so that a fresh scene can be built in the same process.</summary>
		public static void Unload()
		{
			pendingDestroy.AddRange(objects);
			destroyPending();
			invokes.Clear();
			routines.Clear();
			overlaps.Clear();
			sceneStarted = false;
			frameCount = 0;
			Time.timeScale = 1f;
			Time.time = 0f;
			Input.clear();
			Application.quitRequested = false;
		}

		internal static void awakeIfLive(MonoBehaviour script)
		{
			if (script == null || !sceneStarted || script.awoken || !script.gameObject.live) return;
			script.awoken = true;
			call(script, "Awake", null, false);
		}

		private static List<MonoBehaviour> liveScripts()
		{
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.live) continue;
				foreach (Component c in go.components)
				{
					if (c is MonoBehaviour && !c.destroyed) scripts.Add((MonoBehaviour)c);
				}
			}
			return scripts;
		}

		private static void runStarts()
		{
			List<MonoBehaviour> waiting;
			while ((waiting = liveScripts().FindAll(s => s.awoken && !s.started)).Count > 0)
			{
				foreach (MonoBehaviour script in waiting)
				{
					script.started = true;
					call(script, "Start", null, false);
				}
			}
		}

		private static void runInvokes()
		{
			foreach (Invocation invocation in invokes.ToArray())
			{
				if (!invokes.Contains(invocation) || invocation.due > Time.time) continue;
				if (invocation.rate < 0f) invokes.Remove(invocation);
				else invocation.due += invocation.rate;
				if (invocation.owner && invocation.owner.gameObject.live) call(invocation.owner, invocation.method, null, false);
			}
		}

		internal static void startCoroutine(MonoBehaviour owner, IEnumerator steps)
		{
			Routine routine = new Routine { owner = owner, steps = steps };
			routines.Add(routine);
			advance(routine);
		}

		private static void advance(Routine routine)
		{
			if (!routine.steps.MoveNext())
			{
				routines.Remove(routine);
				return;
			}
			// Any yield other than WaitForSeconds resumes on the next frame here, a nested
			// coroutine included, whereas Unity waits for a yielded Coroutine to finish before
			// resuming.
			WaitForSeconds wait = routine.steps.Current as WaitForSeconds;
			routine.resumeAt = wait != null ? Time.time + wait.seconds : -1f;
			routine.frame = frameCount;
		}

		private static void runRoutines()
		{
			foreach (Routine routine in routines.ToArray())
			{
				if (!routines.Contains(routine)) continue;
				if (!routine.owner || !routine.owner.gameObject.live)
				{
					routines.Remove(routine);
					continue;
				}
				bool due = routine.resumeAt >= 0f ? Time.time >= routine.resumeAt : frameCount > routine.frame;
				if (due) advance(routine);
			}
		}

		private static void runTriggers()
		{
			List<Collider> colliders = new List<Collider>();
			foreach (GameObject go in objects)
			{
				if (go.live) colliders.AddRange(go.GetComponents<Collider>());
			}
			foreach (Collider trigger in colliders)
			{
				if (!trigger.isTrigger) continue;
				foreach (Collider other in colliders)
				{
					if (other.gameObject == trigger.gameObject) continue;
					Tuple<Collider, Collider> pair = Tuple.Create(trigger, other);
					if (!trigger.overlaps(other)) overlaps.Remove(pair);
					else if (overlaps.Add(pair)) trigger.gameObject.SendMessage("OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
				}
			}
		}

		private static void destroyPending()
		{
			while (pendingDestroy.Count > 0)
			{
				Object[] batch = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object obj in batch)
				{
					if (obj is GameObject) destroyObject((GameObject)obj);
					else if (obj is Component) destroyComponent((Component)obj);
					else obj.destroyed = true;
				}
			}
		}

		private static void destroyObject(GameObject go)
		{
			if (go.destroyed) return;
			foreach (Transform child in go.transform.children.ToArray()) destroyObject(child.gameObject);
			foreach (Component c in go.components.ToArray()) destroyComponent(c);
			go.destroyed = true;
			objects.Remove(go);
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
		}

		private static void destroyComponent(Component component)
		{
			if (component.destroyed) return;
			MonoBehaviour script = component as MonoBehaviour;
			if (script != null && script.awoken) call(script, "OnDestroy", null, false);
			component.destroyed = true;
			if (!(component is Transform)) component.gameObject.components.Remove(component);
		}

		/// <summary>
		/// A live copy of the object and its children: public fields of scripts are copied, and
		/// references into the original point at the copies.
		/// </summary>
		internal static GameObject instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<GameObject> copies = new List<GameObject>();
			GameObject root = copyTree(original, null, map, copies);
			root.name = original.name + "(Clone)";
			root.transform.position = position;
			root.transform.rotation = rotation;
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (!(pair.Key is MonoBehaviour)) continue;
				// Only public fields are copied. Unity also copies private fields marked
				// SerializeField, and it gives the copy its own instances of serializable class
				// fields rather than sharing them.
				foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					field.SetValue(pair.Value, remap(field.GetValue(pair.Key), map));
				}
			}
			foreach (GameObject copy in copies)
			{
				foreach (Component c in copy.components.ToArray()) awakeIfLive(c as MonoBehaviour);
			}
			return root;
		}

		private static GameObject copyTree(GameObject original, Transform parent, Dictionary<Object, Object> map, List<GameObject> copies)
		{
			GameObject copy = new GameObject(original.name);
			copy.tag = original.tag;
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localScale = original.transform.localScale;
			copy.transform.rotation = original.transform.rotation;
			map[original] = copy;
			map[original.transform] = copy.transform;
			copies.Add(copy);
			foreach (Component c in original.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component component = c is MonoBehaviour ? (Component)Activator.CreateInstance(c.GetType()) : c.copy();
				component.gameObject = copy;
				component.cloned();
				copy.components.Add(component);
				map[c] = component;
			}
			foreach (Transform child in original.transform.children) copyTree(child.gameObject, copy.transform, map, copies);
			return copy;
		}

		private static object remap(object value, Dictionary<Object, Object> map)
		{
			Object obj = value as Object;
			if (!ReferenceEquals(obj, null)) return map.ContainsKey(obj) ? map[obj] : obj;
			IList list = value as IList;
			// Arrays come back as the same instance, so the original and the copy share them,
			// whereas Unity's Instantiate gives the copy its own array.
			if (list == null || value is Array) return value;
			IList copy = (IList)Activator.CreateInstance(value.GetType());
			foreach (object item in list) copy.Add(remap(item, map));
			return copy;
		}

		/// <summary>
		/// Calls a method by name on a script, public or private; a method returning IEnumerator
		/// runs as a coroutine. Returns whether the script has such a method.
		/// </summary>
		internal static bool call(MonoBehaviour script, string name, object value, bool withValue)
		{
			string key = script.GetType().FullName + "." + name;
			MethodInfo[] found;
			if (!methods.TryGetValue(key, out found))
			{
				found = Array.FindAll(script.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance), m => m.Name == name && m.GetParameters().Length <= 1);
				methods[key] = found;
			}
			if (found.Length == 0) return false;
			MethodInfo method = Array.Find(found, m => m.GetParameters().Length == (withValue && value != null ? 1 : 0)) ?? found[0];
			object[] args = method.GetParameters().Length == 1 ? new object[] { value } : new object[0];
			try
			{
				object result = method.Invoke(script, args);
				if (result is IEnumerator) startCoroutine(script, (IEnumerator)result);
			}
			catch (TargetInvocationException e)
			{
				// As in Unity, a script's exception is logged and the frame goes on.
				Console.WriteLine("[exception] " + e.InnerException);
			}
			return true;
		}
	}
}
