/*
 * Console steps that print the game's state during a run, and that drive the scroll wheel and an
 * upward drag. Sounds, Scenery and Display only read: they find live components with
 * FindObjectsOfType and print one line for each, and they read private tables of AudioManager and
 * Animator through reflection. Scroll and Pull set simulated input, run frames through Engine and
 * then clear the input so later frames see none. Pull shares MovePointer with Swipe. Display also
 * runs on the "Preload" message, which Scenes.Register listens for.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Steps for the sound, the scenery and the screen helpers: print what plays, how the scenery
/// stands, what the screen helpers chose; scroll the wheel.
/// </summary>
public static partial class Steps
{
	/// <summary>Prints each channel of the AudioManager that has played: object/channel, clip, playing or not, volume, pitch, one-shots.</summary>
	public static void Sounds()
	{
		if (AudioListener.pause) Console.WriteLine("(muted)");
		AudioManager manager = Object.FindObjectOfType<AudioManager>();
		// m_audio is private, so it is read by reflection; the cast shows it is keyed by game
		// object, then by channel name.
		FieldInfo field = typeof(AudioManager).GetField("m_audio", BindingFlags.NonPublic | BindingFlags.Instance);
		foreach (KeyValuePair<GameObject, Dictionary<string, AudioSource>> target in (Dictionary<GameObject, Dictionary<string, AudioSource>>)field.GetValue(manager))
		{
			foreach (KeyValuePair<string, AudioSource> channel in target.Value)
			{
				AudioSource s = channel.Value;
				// Skips channels whose object or source has been destroyed, and channels that
				// never played, meaning no clip was set and no one-shots ran.
				if (target.Key == null || s == null || (s.clip == null && s.oneShots.Count == 0)) continue;
				string line = target.Key.name + "/" + channel.Key + ": ";
				// A source that is not playing but has time past zero reads as paused: time 1.5
				// prints "paused", while time 0 prints "stopped".
				if (s.clip != null) line += s.clip.name + (s.isPlaying ? " playing" : s.time > 0f ? " paused" : " stopped") + (s.loop ? " (loop)" : string.Empty) + ", ";
				line += "volume " + s.volume.ToString("0.00") + ", pitch " + s.pitch.ToString("0.00");
				// One-shots are grouped by clip name and counted, in order of first appearance:
				// click, door, click, click prints "click x3, door".
				if (s.oneShots.Count > 0) line += "; one-shots " + string.Join(", ", s.oneShots.GroupBy(c => c.name).Select(g => g.Key + (g.Count() > 1 ? " x" + g.Count() : string.Empty)));
				Console.WriteLine(line);
			}
		}
	}

	/// <summary>Turns the mouse wheel by that much for a frame.</summary>
	public static void Scroll(string amount)
	{
		// The invariant culture makes "0.1" parse the same whatever the host's locale is.
		Input.SetAxis("Mouse ScrollWheel", float.Parse(amount, System.Globalization.CultureInfo.InvariantCulture));
		Engine.Frame();
		// Clearing the axis after the one frame stops the wheel from turning again on later
		// frames.
		Input.SetAxis("Mouse ScrollWheel", 0f);
	}

	/// <summary>Presses where the pointer is, drags it that many pixels up over ten frames and lets go.</summary>
	public static void Pull(string pixels)
	{
		Input.SetMouseButton(0, true);
		// The button is held down for a frame at the starting point before the pointer moves.
		Engine.Frame();
		// MovePointer spreads the distance over ten frames, so 50 moves 5 pixels a frame; positive
		// values go up, because screen y grows upward.
		MovePointer(new Vector3(0f, float.Parse(pixels), 0f));
		Input.SetMouseButton(0, false);
		// The frame after the release lets scripts see the button up.
		Engine.Frame();
	}

	/// <summary>Prints the interactive scenery, the turning things, the animated figures and the effects left.</summary>
	public static void Scenery()
	{
		// For a GarageDoor, the line adds how far its panel's Runner has travelled along its
		// track.
		foreach (InteractableObject o in Object.FindObjectsOfType<InteractableObject>())
			Console.WriteLine(o.name + ": position " + o.position.ToString("0.00") + ", turned " + o.transform.localEulerAngles
				+ (o is GarageDoor ? ", panel " + o.GetComponentInChildren<Runner>().totalDistance.ToString("0.00") + " up its track" : string.Empty));
		// Child 0 is taken as the highlight; its activeSelf decides between shown and hidden.
		foreach (UIInteraction o in Object.FindObjectsOfType<UIInteraction>())
			Console.WriteLine(o.name + ": highlight " + (o.transform.GetChild(0).gameObject.activeSelf ? "shown at " + o.transform.position : "hidden"));
		foreach (EaseBetweenAngle o in Object.FindObjectsOfType<EaseBetweenAngle>())
			Console.WriteLine(o.name + ": angle " + o.CurrentAngle.ToString("0.0") + (o.inverseAngle ? " the other way" : string.Empty));
		// Auto-rotating objects and world UI objects print in the same format, so their transforms
		// are joined into one sequence.
		foreach (Transform o in Object.FindObjectsOfType<MC_AutoRotate>().Select(r => r.transform).Concat(Object.FindObjectsOfType<UIWorldObject>().Select(w => w.transform)))
			Console.WriteLine(o.name + ": at " + o.position + ", turned " + o.localEulerAngles);
		foreach (Animator a in Object.FindObjectsOfType<Animator>())
		{
			List<string> values = new List<string>();
			// Animator's float, bool and layer tables are private. Each is read by reflection as
			// an IDictionary and flattened into key and value pairs, with layers marked "layer".
			foreach (string table in new string[] { "m_floats", "m_bools", "m_layers" })
				foreach (DictionaryEntry e in (IDictionary)typeof(Animator).GetField(table, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(a))
					values.Add((table == "m_layers" ? "layer " : string.Empty) + e.Key + " " + e.Value);
			// A disabled Animator prints as held.
			Console.WriteLine(a.name + ": " + (a.enabled ? "animating" : "held") + (values.Count > 0 ? ", " + string.Join(", ", values) : string.Empty));
		}
		foreach (SpawnRandomVehicle o in Object.FindObjectsOfType<SpawnRandomVehicle>())
			Console.WriteLine(o.name + ": " + o.type + " spot, holds " + string.Join(", ", o.GetComponentsInChildren<Vehicle>().Select(v => v.name))
				+ ", box " + o.GetComponent<BoxCollider>().size + " at " + o.GetComponent<BoxCollider>().center);
		// IsAlive(true) also counts child systems, so a parent with a live child reads as alive.
		foreach (CFX_AutodestructWhenNoChildren o in Object.FindObjectsOfType<CFX_AutodestructWhenNoChildren>())
			Console.WriteLine(o.name + ": " + string.Join(", ", o.GetComponentsInChildren<ParticleSystem>().Select(p => p.name + (p.IsAlive(true) ? " alive" : " spent"))));
	}

	/// <summary>Prints what the screen helpers chose: atlases, splash, legal line, video, fog, the icon mask and shift.</summary>
	public static void Display()
	{
		// Each atlas, then each font, prints the name of its replacement, or "none" when it has
		// none.
		foreach (SwapAtlases o in Object.FindObjectsOfType<SwapAtlases>())
			Console.WriteLine("Atlases: " + string.Join(", ", o.GetComponentsInChildren<UIAtlas>().Select(a => a.replacement ? a.replacement.name : "none")
				.Concat(o.GetComponentsInChildren<UIFont>().Select(f => f.replacement ? f.replacement.name : "none"))));
		foreach (SplashScreenUpdater o in Object.FindObjectsOfType<SplashScreenUpdater>())
			Console.WriteLine("Splash: " + o.GetComponent<UITexture>().mainTexture.name + ", scale " + o.transform.localScale);
		foreach (LocalizeLegal o in Object.FindObjectsOfType<LocalizeLegal>()) Console.WriteLine("Legal: " + o.GetComponent<UILabel>().text);
		foreach (VideoPlayer o in Object.FindObjectsOfType<VideoPlayer>()) Console.WriteLine("Video: scale " + o.transform.localScale);
		// Fog and ambient light print only when a RenderSettingsConfiguration exists in the scene.
		if (Object.FindObjectOfType<RenderSettingsConfiguration>())
			Console.WriteLine("Fog " + (RenderSettings.fog ? "on, " + RenderSettings.fogMode + " " + RenderSettings.fogDensity : "off") + ", ambient " + RenderSettings.ambientLight);
		foreach (CameraMask o in Object.FindObjectsOfType<CameraMask>()) Console.WriteLine(o.name + ": drawn in x " + o.rect.x.ToString("0.00") + ", y " + o.rect.y.ToString("0.00") + ", width " + o.rect.width.ToString("0.00") + ", height " + o.rect.height.ToString("0.00"));
		if (GUI.labels.Count > 0) Console.WriteLine("GUI labels: " + string.Join(", ", GUI.labels));
		foreach (UIGridShift o in Object.FindObjectsOfType<UIGridShift>())
			Console.WriteLine(o.name + ": shifted " + o.index + ", at x " + o.transform.localPosition.x + (o.CanShiftLeft() ? ", more on the right" : string.Empty) + (o.CanShiftRight() ? ", more on the left" : string.Empty));
	}
}
