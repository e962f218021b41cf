// Stand-in for Unity's engine: time, input, screen, camera, log and the rendering parts the scripts touch (they draw nothing). Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get { return fixedDeltaTime; } }
		public static float fixedDeltaTime { get { return 0.02f; } }
	}

	public enum KeyCode { None, Space, A, D, Q, R, S, W, X, LeftArrow, RightArrow, UpArrow, DownArrow, KeypadPlus, Mouse0, Mouse1 }

	/// <summary>Reads <see cref="Engine.Keys"/>, the keys and mouse buttons that the driver of the frame loop holds down.</summary>
	public static class Input
	{
		internal static HashSet<KeyCode> LastFrame = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; set; }
		public static bool GetKey(KeyCode key) { return Engine.Keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return Engine.Keys.Contains(key) && !LastFrame.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !Engine.Keys.Contains(key) && LastFrame.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
	}

	public static class Screen
	{
		public static int width = 1024, height = 768;
	}

	/// <summary>An orthographic camera; <see cref="rect"/> is the part of the screen it fills.</summary>
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5;
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera main
		{
			get { return Engine.Objects.Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c._running); }
		}

		Rect Pixels { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
		float PixelsPerUnit { get { return Pixels.height / (2 * orthographicSize); } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Rect r = Pixels;
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - r.x - r.width / 2) / PixelsPerUnit, c.y + (p.y - r.y - r.height / 2) / PixelsPerUnit, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Rect r = Pixels;
			Vector3 c = transform.position;
			return new Vector3(r.x + r.width / 2 + (p.x - c.x) * PixelsPerUnit, r.y + r.height / 2 + (p.y - c.y) * PixelsPerUnit, p.z - c.z);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public static class Application
	{
		public static string persistentDataPath { get; set; } = ".";
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
	}

	/// <summary>A blank placeholder: only its name.</summary>
	public class Sprite : Object { }

	public class SpriteRenderer : Behaviour
	{
		public Sprite sprite;
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> _values = new Dictionary<string, object>();
		public void SetBool(string name, bool value) { _values[name] = value; }
		public void SetFloat(string name, float value) { _values[name] = value; }
		public bool GetBool(string name) { return _values.TryGetValue(name, out object v) && (bool)v; }
		public float GetFloat(string name) { return _values.TryGetValue(name, out object v) ? (float)v : 0; }
	}

	/// <summary>Plays while its object is live, with Unity's defaults: emits 10 particles a second at its position and moves each by its velocity until its 5 seconds are over.</summary>
	public class ParticleSystem : Component
	{
		const float Rate = 10, Lifetime = 5;

		public struct Particle
		{
			public Vector3 position, velocity;
			public float remainingLifetime;
		}

		readonly List<Particle> _particles = new List<Particle>();
		float _due;
		public int particleCount { get { return _particles.Count; } }

		/// <summary>One frame of the particles, run by the frame loop after Update.</summary>
		internal void Simulate()
		{
			for (int i = 0; i < _particles.Count; i++)
			{
				Particle p = _particles[i];
				p.position += p.velocity * Time.deltaTime;
				p.remainingLifetime -= Time.deltaTime;
				_particles[i] = p;
			}
			_particles.RemoveAll(p => p.remainingLifetime <= 0);
			for (_due += Rate * Time.deltaTime; _due >= 1; _due--)
				_particles.Add(new Particle { position = transform.position, remainingLifetime = Lifetime });
		}

		public int GetParticles(Particle[] particles)
		{
			int n = Math.Min(particles.Length, _particles.Count);
			_particles.CopyTo(0, particles, 0, n);
			return n;
		}

		public void SetParticles(Particle[] particles, int size)
		{
			_particles.Clear();
			_particles.AddRange(particles.Take(size));
		}
	}
}
