/*
 * These methods build each scene's sound. City, Garage, Level and Plaza each call Audio, which
 * finds or makes the scene's AudioManager. Audio then appends one clip per comma-separated name
 * plus the shared jingles, and creates an "Audio" object with the given controller and UIAudio.
 * Level first calls Actors so the level's controller finds the objects it looks up. Toggle hooks a
 * checkbox to the AudioManager, so it must run after one of these has made it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The sound of each scene: its "Audio" object with the scene's audio controller (and UIAudio for
/// the "UI_Audio" jingles), and the AudioManager's clips that the controller names: blank clips,
/// 20 s for a loop, 2 s for the others; the sound toggle of the City and of the levels' pause menu.
/// </summary>
public static class SceneAudio
{
	/// <summary>
	/// Appended to every list in Audio, so each scene gets these four clips.
	/// </summary>
	const string Jingles = "Sfx_generic_selection,Sfx_unlocked_element,Sfx_success_jingle,Sfx_failure_jingle";
	/// <summary>
	/// The trailing comma separates this name from the names that follow it.
	/// </summary>
	const string InGame = "Sfx_Music_in_game_loop,";
	const string Vehicle = "Sfx_Hitting_a_car,Sfx_Hitting_sidewalk,Sfx_stud_boost,Sfx_stud_collected,Sfx_SoftSkid_Loop,";

	/// <summary>
	/// Maps each job to its controller type and clip list; Level throws KeyNotFoundException for a
	/// job without an entry.
	/// </summary>
	static readonly Dictionary<JobType, KeyValuePair<Type, string>> s_levels = new Dictionary<JobType, KeyValuePair<Type, string>>
	{
		{ JobType.Police, Level<PoliceChaseAudio>(InGame + Vehicle + "Sfx_Police_HiRPM,Sfx_Police_LoRPM,Sfx_Police_chase_intro_sequence_audio,"
			+ "Sfx_Police_chase_outro_sequence_audio,Sfx_other_vehicle's_engine_loop,Sfx_sirene_loop_2,Sfx_timer_warning_loop") },
		{ JobType.Emergency, Level<EmergencyCallAudio>(InGame + Vehicle + "Sfx_Emergency_intro_video_audio_mix,Sfx_Emergency_outro_audio_mix,"
			+ "Sfx_Player's_vehicle_engine,Sfx_player's _vehicle_engine_low_rpm_loop") },
		{ JobType.Fire, Level<FireFighterAudio>(InGame + "Sfx_Background_sounds_loop_1,Sfx_Background_sounds_loop_2,Sfx_Fire_burning_loop,"
			+ "Sfx_Fire_extinguished_1,Sfx_Fire_extinguished_2,Sfx_Fire_extinguished_3,Sfx_Firefighting_intro_montage_mix,"
			+ "Sfx_Firefighting_outro_montage_mix,Sfx_Water_hose_loop,Sfx_fire_extinguishing_1,Sfx_fire_extinguishing_2,Sfx_fire_spawn_1,"
			+ "Sfx_fire_spawn_2,Sfx_heat_warning") },
		{ JobType.CoastGuard, Level<CGRAudio>(InGame + "Sfx_Coast_guard_rescue_intro_sequence_audio,Sfx_Coast_guard_rescue_outro_audio_sequence,"
			+ "Sfx_background_sounds_loop,Sfx_fuel_going_up,Sfx_helicopter_engine_moving_loop,Sfx_helicopter_engine_still_loop,"
			+ "Sfx_helicopter_running_out_of_fuel,Sfx_minifig_dropped_off_safely,Sfx_minifig_rescue_wire_down,Sfx_minifig_rescue_wire_up,"
			+ "Sfx_minifig_rescued,Sfx_rescue_boat_engine_loop,Sfx_tornado_ambient_sound_loop,Sfx_tornado_hit") },
		{ JobType.Airport, Level<AirplaneAudio>(InGame + "Sfx_Airplane_intro_montage_audio,Sfx_Airplane_outro_montage_audio,"
			+ "Sfx_Heliplane engine_loop,Sfx_Heliplane turning_loop,Sfx_Landing,Sfx_Lane_warning,Sfx_cargo_drop") },
		{ JobType.Racer, Level<RacerAudio>(InGame + "Sfx_Circuit_race_intro_audio_sequence,Sfx_Opponent_HardSkid,Sfx_Player_HardSkid,"
			+ "Sfx_RaceCarEngine,Sfx_Racer_outro_montage_mix,Sfx_SoftSkid_Loop,Sfx_completing_a_lap,Sfx_opponent_motor_start_loop,"
			+ "Sfx_opponent_vehicle_engine_loop,Sfx_player's_motor_start_loop,Sfx_position_down,Sfx_position_up,"
			+ "Sfx_starting_countdown_1_2_3,Sfx_starting_countdown_go,sfx_Player_vehicle_engine_loop") },
		{ JobType.Raid, Level<ThiefRaidAudio>(InGame + "Sfx_Thief_raid_intro_montage_audio,Sfx_Thief_raid_outro_montage_mix_audio,"
			+ "Sfx_background_sounds_loop,Sfx_catching_a_burglar,Sfx_minifig_dodging,Sfx_minifig_jumping,Sfx_minifig_pole_slide,"
			+ "Sfx_minifig_running_4,Sfx_minifig_running_5,Sfx_minifig_running_6,Sfx_minifig_running_7,Sfx_minifig_running_8,"
			+ "Sfx_minifig_slidding_box,Sfx_missing_a_dive,Sfx_wire_down,Sfx_wire_up") },
	};

	/// <summary>
	/// Pairs the controller type with its clip list; the constraint limits it to components.
	/// </summary>
	static KeyValuePair<Type, string> Level<T>(string clips) where T : MonoBehaviour
	{
		return new KeyValuePair<Type, string>(typeof(T), clips);
	}

	public static void City()
	{
		// Every name containing "loop" in any case gets a 20 s clip, which includes the music and
		// all of the engine loops.
		Audio(typeof(CityAudio), "sfx_Music_city_background_loop,Sfx_City_background_sounds_close_loop,Sfx_City_background_sounds_far_loop,"
			+ "Sfx_mini_Game_indicator_selected,Sfx_empty_lot_selected,Sfx_brick_by_brick_construction,Sfx_decoration_placed,"
			+ "Sfx_rewind_brick_by_brick,Sfx_building_selected,Sfx_landmark_unlocked_airport,Sfx_landmark_unlocked_stadium,"
			+ "Sfx_landmark_unlocked_coast_guard,Sfx_landmark_unlocked_thief_raid,Sfx_neighborhood_unlocked,Sfx_Other_vehicle's_engine_car_still_loop,"
			+ "Sfx_Other_vehicle's_engine_car_moving_loop,Sfx_Other_vehicle's_engine_truck_still_loop,Sfx_Other_vehicle's_engine_truck_moving_loop");
	}

	public static void Garage()
	{
		// Sfx_vehicle_rotation has no "loop" in its name, so it gets a 2 s clip.
		Audio(typeof(GarageAudio), "Sfx_Music_showroom_loop,Sfx_vehicle_rotation");
	}

	public static void Level(JobType type)
	{
		Actors(type);
		// Actors runs before the controller is created, so the objects already exist when the
		// controller is added.
		Audio(s_levels[type].Key, s_levels[type].Value);
	}

	/// <summary>
	/// The actors the level's audio looks up (the player, the thief, the opponent, the rescue boat),
	/// bare, where the level has none of its own.
	/// </summary>
	static void Actors(JobType type)
	{
		// Only these three jobs get the car components below.
		bool car = type == JobType.Police || type == JobType.Emergency || type == JobType.Racer;
		// The Airport player gets the base components only, and no player is made when an object
		// tagged Player already exists.
		if ((car || type == JobType.Airport) && GameObject.FindWithTag("Player") == null)
		{
			GameObject player = new GameObject("Player", typeof(Rigidbody), typeof(Runner), typeof(Movement));
			player.tag = "Player";
			player.rigidbody.isKinematic = true;
			if (car)
			{
				PhysicsVehicle vehicle = player.AddComponent<PhysicsVehicle>();
				// Both wheel sets share one empty array, so the vehicle has no wheels to drive.
				vehicle.frontWheels = vehicle.rearWheels = new Transform[0];
				player.AddComponent<PhysicsVehicleSkidmarks>();
				player.AddComponent<CaptureBehaviour>();
				player.AddComponent<Racer>();
			}
		}
		// Fire, Emergency, Airport and Raid get no extra actor here; the one made is skipped when
		// any object of that type is already present.
		Type actor = type == JobType.Police ? typeof(TrackBot) : type == JobType.Racer ? typeof(RacerBot) : type == JobType.CoastGuard ? typeof(DropZone) : null;
		if (actor != null && UnityEngine.Object.FindObjectOfType(actor) == null) new GameObject(actor.Name, actor);
	}

	/// <summary>The Plaza's music: an AudioLoop, which starts as it wakes.</summary>
	public static void Plaza()
	{
		AudioLoop music = Audio(typeof(AudioLoop), "Sfx_Music_showroom_loop").GetComponent<AudioLoop>();
		music.sourceName = "Music";
		music.clipName = "Sfx_Music_showroom_loop";
		music.volume = 0.4f;
	}

	/// <summary>
	/// The sound toggle: a checkbox whose receiver, the scene's AudioManager, gets Mute(checked); it
	/// opens checked when the player is muted.
	/// </summary>
	public static void Toggle(GameObject parent)
	{
		GameObject toggle = new GameObject("Sound", typeof(BoxCollider), typeof(UISprite));
		toggle.transform.parent = parent.transform;
		toggle.transform.localPosition = Vector3.zero;
		UICheckbox checkbox = toggle.AddComponent<UICheckbox>();
		// Needs an AudioManager in the scene, which Audio makes; if none exists, this line fails
		// with a null reference.
		checkbox.eventReceiver = UnityEngine.Object.FindObjectOfType<AudioManager>().gameObject;
		checkbox.functionName = "Mute";
		// The player's saved mute flag sets the starting state.
		checkbox.startsChecked = User.instance.mute;
	}

	/// <summary>Adds the clips to the scene's AudioManager (made first when it has none), then the "Audio" object.</summary>
	static GameObject Audio(Type controller, string clips)
	{
		AudioManager manager = UnityEngine.Object.FindObjectOfType<AudioManager>();
		if (manager == null) manager = new GameObject("AudioManager").AddComponent<AudioManager>();
		// With clips "a,b_loop", the split yields six names with the jingles: b_loop gets 20 s,
		// and a and the four jingles get 2 s each.
		IEnumerable<AudioClip> added = (clips + "," + Jingles).Split(',').Select(n => AudioClip.Create(n, n.ToLower().Contains("loop") ? 20f : 2f));
		// A null clip array counts as empty, and each call appends, so calling Audio twice in one
		// scene adds the jingles again.
		manager.clip = (manager.clip ?? new AudioClip[0]).Concat(added).ToArray();
		return new GameObject("Audio", controller, typeof(UIAudio));
	}
}
