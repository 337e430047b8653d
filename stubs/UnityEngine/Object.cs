// Stands in for the Unity engine: objects, game objects, components and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;
		public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
		public override int GetHashCode() => base.GetHashCode();

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			if (obj is object) Scene.toDestroy.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keep = true;
		}

		public static Object Instantiate(Object original) => Instantiate(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Instantiate(original, (Vector3?)position, rotation);

		static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>();
			var pairs = new List<(GameObject from, GameObject to)>();
			GameObject root = CloneTree(source, null, map, pairs);
			foreach (var (from, to) in pairs)
				foreach (Component c in from.components.Skip(1))
				{
					var copy = (Component)Activator.CreateInstance(c.GetType());
					copy.gameObject = to;
					to.components.Add(copy);
					map[c] = copy;
				}
			foreach (var (from, to) in pairs)
				for (int i = 1; i < from.components.Count; i++)
					CopyFields(from.components[i], to.components[i], map);
			if (position.HasValue) root.transform.position = position.Value;
			if (rotation.HasValue) root.transform.rotation = rotation.Value;
			foreach (var (_, to) in pairs)
			{
				Scene.objects.Add(to);
				if (to.activeInHierarchy) foreach (Component c in to.components.ToArray()) Scene.Awake(c);
			}
			return original is GameObject ? root : (Object)map[original];
		}

		static GameObject CloneTree(GameObject from, Transform parent, Dictionary<object, object> map, List<(GameObject, GameObject)> pairs)
		{
			var to = new GameObject(from.name + (parent == null ? "(Clone)" : ""), false) { tag = from.tag, active = from.active };
			map[from] = to;
			map[from.transform] = to.transform;
			to.transform.localPosition = from.transform.localPosition;
			to.transform.localRotation = from.transform.localRotation;
			if (parent != null) to.transform.SetParent(parent, false);
			pairs.Add((from, to));
			foreach (Transform child in from.transform.children.ToArray())
				CloneTree(child.gameObject, to.transform, map, pairs);
			return to;
		}

		/// <summary>
		/// A script's public fields are copied, the engine's own types copy all their state, and
		/// a reference into the original hierarchy is pointed at the clone.
		/// </summary>
		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour)) continue;
				bool engineType = t.Assembly == typeof(Object).Assembly;
				// Only public fields of script classes are copied here, while Unity also copies
				// private fields marked SerializeField and skips public fields of types it cannot
				// serialize.
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (engineType || f.IsPublic)
						f.SetValue(to, Remap(f.GetValue(from), map));
			}
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			if (value is Array array)
			{
				var copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			// Only arrays get a new copy, so a List or other object in a field is the same
			// instance in both, while Unity gives the clone its own copy of serialized lists and
			// plain classes.
			return value != null && map.TryGetValue(value, out object mapped) ? mapped : value;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, keep, isAsset;
		public string tag = "Untagged";
		public Transform transform { get; }

		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			if (inScene) Scene.objects.Add(this);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			active = value;
			if (value && activeInHierarchy)
				foreach (Transform t in transform.SelfAndDescendants())
					if (t.gameObject.activeInHierarchy)
						foreach (Component c in t.gameObject.components.ToArray()) Scene.Awake(c);
		}

		public bool CompareTag(string value) => tag == value;

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (!isAsset && activeInHierarchy) Scene.Awake(c);
			return c;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
		public T[] GetComponents<T>() => components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();

		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) =>
			Scene.objects.Where(o => o.tag == tag && o.activeInHierarchy).Reverse().ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public bool CompareTag(string value) => gameObject.CompareTag(value);
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public T GetComponentInParent<T>()
		{
			// Inactive objects are searched too in this stub, while Unity's GetComponentInParent
			// without arguments returns components on active objects only.
			for (Transform t = transform; t != null; t = t.parent)
				if (t.GetComponent(typeof(T)) is Component c) return (T)(object)c;
			return default;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal readonly List<Routine> routines = new List<Routine>();
		internal readonly List<Repeat> repeats = new List<Repeat>();

		internal class Routine { public IEnumerator body; public float wait; public bool stopped; public int frame; }
		internal class Repeat { public string method; public float left, rate; }

		/// <summary>Runs the routine up to its first yield at once, as Unity does.</summary>
		public void StartCoroutine(IEnumerator routine)
		{
			var r = new Routine { body = routine };
			routines.Add(r);
			Scene.Step(r);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Routine r in routines) if (r.body == routine) r.stopped = true;
		}

		public void StopAllCoroutines()
		{
			foreach (Routine r in routines) r.stopped = true;
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate) =>
			repeats.Add(new Repeat { method = methodName, left = time, rate = repeatRate });
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent { get => parentT; set => SetParent(value); }
		public Transform root => parentT == null ? this : parentT.root;
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			parentT?.children.Remove(this);
			parentT = newParent;
			newParent?.children.Add(this);
			if (worldPositionStays) { position = pos; rotation = rot; }
		}

		internal IEnumerable<Transform> SelfAndDescendants() =>
			new[] { this }.Concat(children.ToArray().SelectMany(c => c.SelfAndDescendants()));

		public Vector3 position
		{
			get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
			set => localPosition = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * (value - parentT.position);
		}

		public Quaternion rotation
		{
			get => parentT == null ? localRotation : parentT.rotation * localRotation;
			set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
		}

		public Vector3 eulerAngles => rotation.eulerAngles;
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 TransformPoint(Vector3 point) => position + rotation * point;

		/// <summary>Moves in local space, as Space.Self does.</summary>
		public void Translate(Vector3 translation) => position += rotation * translation;
		public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
	}
}
