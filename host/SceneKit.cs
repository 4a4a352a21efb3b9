// Part of the host, which plays Unity's part: small helpers that build scene objects in code the
// way the Unity editor would hold them in a scene or a prefab.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

public static class SceneKit
{
	/// <summary>A new scene object under parent (or a root when parent is null).</summary>
	public static GameObject Make(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>The child at path "a/b/c" under root, made where missing.</summary>
	public static GameObject Child(GameObject root, string path)
	{
		GameObject current = root;
		foreach (string name in path.Split('/')) {
			Transform child = current.transform.FindChild(name);
			current = child != null ? child.gameObject : Make(name, current);
		}
		return current;
	}

	/// <summary>Adds a component and fills its serialized fields as the Inspector does.</summary>
	public static T Add<T>(GameObject go) where T : Component
	{
		T component = go.AddComponent<T>();
		Inspector(component);
		return component;
	}

	public static T Add<T>(GameObject root, string path) where T : Component
	{
		return Add<T>(Child(root, path));
	}

	/// <summary>
	/// Unity's serializer never leaves a serialized field null: strings are empty, arrays and lists
	/// empty, and [Serializable] classes (such as the FSM states) get a new instance.
	/// </summary>
	public static void Inspector(object target)
	{
		for (Type type = target.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType) {
			foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				bool serialized = (field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && !field.IsNotSerialized && !field.IsInitOnly;
				if (!serialized || field.GetValue(target) != null)
					continue;
				Type fieldType = field.FieldType;
				if (fieldType == typeof(string))
					field.SetValue(target, "");
				else if (fieldType.IsArray && fieldType.GetArrayRank() == 1)
					field.SetValue(target, Array.CreateInstance(fieldType.GetElementType(), 0));
				else if (typeof(IList).IsAssignableFrom(fieldType) && !fieldType.IsAbstract && !fieldType.IsInterface)
					field.SetValue(target, Activator.CreateInstance(fieldType));
				else if (fieldType.IsClass && fieldType.IsSerializable && !typeof(UnityEngine.Object).IsAssignableFrom(fieldType) && !typeof(Delegate).IsAssignableFrom(fieldType) && fieldType.GetConstructor(Type.EmptyTypes) != null) {
					object value = Activator.CreateInstance(fieldType);
					field.SetValue(target, value);
					Inspector(value);
				}
			}
		}
	}

	/// <summary>Registers root as the prefab that Resources.Load finds at path.</summary>
	public static GameObject Prefab(string path, GameObject root)
	{
		Resources.Register(path, root);
		return root;
	}

	/// <summary>A tk2d animator holding placeholder clips: "name", "name:once", "name:frames:fps[:once]".</summary>
	public static tk2dSpriteAnimator Clips(GameObject go, params string[] clips)
	{
		tk2dSpriteAnimator animator = go.GetComponent<tk2dSpriteAnimator>() ?? Add<tk2dSpriteAnimator>(go);
		foreach (string spec in clips) {
			string[] parts = spec.Split(':');
			tk2dSpriteAnimationClip clip = new tk2dSpriteAnimationClip();
			clip.name = parts[0];
			clip.frames = parts.Length > 2 ? int.Parse(parts[1]) : 8;
			clip.fps = parts.Length > 2 ? float.Parse(parts[2]) : 16;
			clip.wrapMode = parts[parts.Length - 1] == "once" ? tk2dSpriteAnimationClip.WrapMode.Once : tk2dSpriteAnimationClip.WrapMode.Loop;
			animator.Clips.Add(clip);
		}
		return animator;
	}
}
