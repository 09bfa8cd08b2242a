// Builders for the host's scenes: the objects that a scene file would hold, made in code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

static class Make
{
	// Builds objects from a compact spec under parent (null: scene roots) and returns the first one.
	// Spec: "Name[Comp,Comp]{Child;Child{Grandchild}};Sibling". A name starting with '!' is made
	// inactive; components are class names (engine, NGUI, tile mapper or game scripts).
	public static GameObject Tree(GameObject parent, string spec)
	{
		int i = 0;
		return Siblings(parent, spec, ref i);
	}

	// The same, as an asset (prefab): outside the scene, no life cycle until instantiated.
	public static GameObject Prefab(string spec)
	{
		Engine.MakingAssets = true;
		try { return Tree(null, spec); }
		finally { Engine.MakingAssets = false; }
	}

	static GameObject Siblings(GameObject parent, string spec, ref int i)
	{
		GameObject first = null;
		while (i < spec.Length && spec[i] != '}')
		{
			int start = i;
			while (i < spec.Length && "[{;}".IndexOf(spec[i]) < 0) i++;
			string name = spec.Substring(start, i - start).Trim();
			bool inactive = name.StartsWith("!");
			GameObject g = parent == null ? new GameObject(name.TrimStart('!')) : Engine.Child(parent, name.TrimStart('!'));
			if (i < spec.Length && spec[i] == '[')
			{
				int end = spec.IndexOf(']', i);
				foreach (string c in spec.Substring(i + 1, end - i - 1).Split(','))
					if (c.Trim().Length > 0) g.AddComponent(c.Trim());
				i = end + 1;
			}
			if (i < spec.Length && spec[i] == '{')
			{
				i++;
				Siblings(g, spec, ref i);
				i++;
			}
			if (inactive) g.SetActive(false);
			first = first ?? g;
			if (i < spec.Length && spec[i] == ';') i++;
		}
		return first;
	}

	public static AudioClip Sound(string name) => new AudioClip { name = name };

	// A scene file's references, given by name: each unset public field of the script that holds an
	// object or a component gets the object of that name (case aside, a trailing "Go" of the field
	// aside), the nearest to the top first, under scope (a prefab) or else in the scene.
	public static T Wire<T>(T script, GameObject scope = null) where T : Component
	{
		foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			if (!typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) || (UnityEngine.Object)f.GetValue(script) != null) continue;
			List<GameObject> level = scope != null ? new List<GameObject> { scope } : Engine.Roots.ToList();
			GameObject g = null;
			while (g == null && level.Count > 0)
			{
				g = level.FirstOrDefault(o => f.Name.Equals(o.name, StringComparison.OrdinalIgnoreCase) || f.Name.Equals(o.name + "Go", StringComparison.OrdinalIgnoreCase));
				level = level.SelectMany(o => o.transform.Cast<Transform>().Select(t => t.gameObject)).ToList();
			}
			object value = g == null || f.FieldType == typeof(GameObject) ? g : (object)g.GetComponent(f.FieldType);
			if (value != null) f.SetValue(script, value);
		}
		return script;
	}

	// Buttons: each "path=function" (a path as Host.Resolve takes it) gets a collider and a
	// UIButtonMessage sending the function to target.
	public static void Buttons(GameObject target, params string[] specs)
	{
		foreach (string spec in specs)
		{
			string[] p = spec.Split('=');
			GameObject g = Host.Resolve(p[0]);
			if (g.GetComponent<Collider>() == null) g.AddComponent<BoxCollider>();
			UIButtonMessage m = g.GetComponent<UIButtonMessage>() ?? g.AddComponent<UIButtonMessage>();
			m.target = target;
			m.functionName = p[1];
		}
	}
}
