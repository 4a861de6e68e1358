// Stands in for the Unity engine, which is not rebuilt here: maths, input, saved settings and the
// components the game's scripts use. What a player would see or hear is printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 right => new Vector3(1, 0, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
		public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
		public static float Distance(Vector3 a, Vector3 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
		public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
	}

	public struct Vector2
	{
		public float x, y;
		public static Vector2 up => new Vector2 { y = 1 };
		public static Vector2 operator *(Vector2 a, float f) => new Vector2 { x = a.x * f, y = a.y * f };
	}

	public struct Quaternion
	{
		public Vector3 eulerAngles;
		public static Quaternion identity => default;
		public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color red => new Color(1, 0, 0, 1);
		public static Color operator +(Color x, Color y) => new Color(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a);
		public static Color operator *(Color x, float f) => new Color(x.r * f, x.g * f, x.b * f, x.a * f);
	}

	public struct Color32
	{
		public byte r, g, b, a;
		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
	}

	public static class Mathf
	{
		public static float Sin(float f) => MathF.Sin(f);
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static void InitState(int seed) => random = new System.Random(seed);
		public static int Range(int min, int max) => random.Next(min, max);
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public static class Screen
	{
		/// <summary>
		/// This is a fixed height; Unity reports the real screen's height.
		/// </summary>
		public static int height = 600;
	}

	// The host presses and releases buttons, sets axes and moves the pointer.
	public static class Input
	{
		internal static HashSet<string> held = new HashSet<string>(), down = new HashSet<string>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition;
		public static Gyroscope gyro = new Gyroscope();
		public static bool GetButton(string buttonName) => held.Contains(buttonName);
		public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
		/// <summary>
		/// The value comes back exactly as set, with no easing; Unity smooths keyboard and joystick
		/// axes by its Input Manager settings.
		/// </summary>
		public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
		public static void SetAxis(string axisName, float value) => axes[axisName] = value;

		public static void SetButton(string buttonName, bool pressed)
		{
			if (!pressed) held.Remove(buttonName);
			else if (held.Add(buttonName)) down.Add(buttonName);
		}
	}

	public class Gyroscope
	{
		public bool enabled;
	}

	// Kept in a small file, written on every change.
	public static class PlayerPrefs
	{
		public static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "unity-playerprefs.txt");
		static Dictionary<string, int> Read() => File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
		static void Write(Dictionary<string, int> prefs) => File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
		public static int GetInt(string key) => Read().GetValueOrDefault(key);
		public static void DeleteAll() => Write(new Dictionary<string, int>());
		/// <summary>
		/// Save does nothing, since each SetInt or DeleteAll has already written the file; Unity
		/// may keep changes in memory until Save or quit.
		/// </summary>
		public static void Save() { }

		public static void SetInt(string key, int value)
		{
			Dictionary<string, int> prefs = Read();
			prefs[key] = value;
			Write(prefs);
		}
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public void MovePosition(Vector3 position) => transform.position = position;
	}

	// A box of the given size around its object's position.
	public class Collider : Component
	{
		public bool isTrigger;
		public Vector3 size = Vector3.one;

		internal Rigidbody body
		{
			get
			{
				for (Transform t = transform; t; t = t.parent) if (t.GetComponent<Rigidbody>()) return t.GetComponent<Rigidbody>();
				return null;
			}
		}

		internal bool Overlaps(Collider o)
		{
			Vector3 d = transform.position - o.transform.position;
			return Math.Abs(d.x) * 2 < size.x + o.size.x && Math.Abs(d.y) * 2 < size.y + o.size.y && Math.Abs(d.z) * 2 < size.z + o.size.z;
		}

		public Vector3 ClosestPointOnBounds(Vector3 p)
		{
			Vector3 c = transform.position, h = size * 0.5f;
			return new Vector3(Math.Clamp(p.x, c.x - h.x, c.x + h.x), Math.Clamp(p.y, c.y - h.y, c.y + h.y), Math.Clamp(p.z, c.z - h.z, c.z + h.z));
		}
	}

	public class Camera : Component
	{
		/// <summary>
		/// This returns the first camera on any active object; Unity's looks for an enabled camera
		/// tagged MainCamera.
		/// </summary>
		public static Camera main => Engine.All<Camera>().FirstOrDefault();
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) => this.name = name;
	}

	public class AudioSource : Component
	{
		public void PlayOneShot(AudioClip clip) => Engine.Print(name + ": sound " + clip?.name);
	}

	public class Animator : Component
	{
		public void SetTrigger(string trigger) => Engine.Print(name + ": trigger " + trigger);
		/// <summary>
		/// Stop does nothing here, and neither does ParticleSystem.Stop below; in Unity they halt
		/// playback and emission.
		/// </summary>
		public void Stop() { }
	}

	public class ParticleSystem : Component
	{
		public void Play() => Engine.Print(name + ": particles play");
		public void Emit(int count) => Engine.Print(name + ": particles emit " + count);
		public void Stop() { }
	}

	public class Material
	{
		public Color color = new Color(1, 1, 1, 1);
	}

	public class MeshRenderer : Component
	{
		public Material material = new Material();
	}

	public class RectTransform : Component
	{
		public Vector2 sizeDelta;
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}

	public class Image : Component
	{
		/// <summary>
		/// The colour starts as all zero, which is transparent black, while a Unity Image starts
		/// white.
		/// </summary>
		public Color color;
		public float fillAmount = 1;
	}

	public class Button : Component
	{
		public bool interactable = true;
		public Action onClick;
	}
}

namespace UnityEngine.EventSystems
{
	public interface IPointerUpHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}

	public class PointerEventData { }

	public class EventSystem : Component
	{
		// The UI object the host's pointer is on, if any.
		public static GameObject pointerOver;

		public bool IsPointerOverGameObject() => pointerOver;

		// The pointer goes up on target: its IPointerUpHandlers, then its Button's click when interactable.
		public static void PointerUp(GameObject target)
		{
			pointerOver = target;
			foreach (IPointerUpHandler handler in target.GetComponents<IPointerUpHandler>()) handler.OnPointerUp(new PointerEventData());
			UI.Button button = target.GetComponent<UI.Button>();
			if (button && button.interactable) button.onClick?.Invoke();
		}
	}
}
