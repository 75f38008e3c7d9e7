/*
 * Tests which clip each audio channel plays across the city, the levels, the garage and the plaza.
 * Each test starts from a fresh save and loads its scene. It then triggers cues through clicks or
 * Messenger broadcasts, advances time, and reads the AudioManager's per-object channels. Channel
 * finds a source by scene path and channel name. Playing turns a source into its clip name or
 * "silent", so one string check covers both whether it plays and what it plays. One-shots are read
 * from the UI channel's oneShots list in the order they were played. Long runs of 25 seconds check
 * that loops are still going well after they began.
 */
using UnityEngine;
using Xunit;

public class SoundTests
{
	/// <summary>
	/// The manager can return null here, as the chase test expects for the siren after its outro.
	/// </summary>
	static AudioSource Channel(string path, string channel) { return AudioManager.instance.GetAudioSource(Host.Find(path), channel); }

	static string Playing(AudioSource source) { return source.isPlaying ? source.clip.name : "silent"; }

	[Fact]
	public void TheCityPlaysItsLoopsWithTheAmbienceOfTheZoomAndAnswersItsCues()
	{
		Play.Fresh();
		Play.Load("City");
		Engine.RunSeconds(25f);
		Assert.Equal("sfx_Music_city_background_loop", Playing(Channel("Audio", "Music")));
		Assert.Equal("Sfx_City_background_sounds_far_loop", Playing(Channel("Audio", "BGFar")));
		// After a 0.3 scroll and one frame, the close ambience is expected at volume 0.3 and the
		// far one at 0.6.
		Steps.Scroll("0.3");
		Engine.Frame();
		Assert.Equal(0.3f, Channel("Audio", "BGClose").volume, 3);
		Assert.Equal(0.6f, Channel("Audio", "BGFar").volume, 3);

		User.instance.AddStuds(500);
		Steps.Click("City/NA01/Active/Lots/NA01_1");
		Steps.Click("UIRoot/Camera/BuildingMenu/Grid/1) School");
		Steps.Click("City/NC01/Locked/UINeighborhood/Unlock");
		// The UI one-shots must appear in the same order as the three clicks.
		Assert.Equal(new[] { "Sfx_building_selected", "Sfx_generic_selection", "Sfx_neighborhood_unlocked" },
			Channel("Audio", "UI").oneShots.ConvertAll(c => c.name));
	}

	/// <summary>
	/// Each row pairs a level with the intro its Cinematics channel must play right after loading.
	/// Two and a half seconds later, the in-game music loop must be playing.
	/// </summary>
	[Theory]
	[InlineData("Chase_01_M", "Sfx_Police_chase_intro_sequence_audio")]
	[InlineData("Emergency_01", "Sfx_Emergency_intro_video_audio_mix")]
	[InlineData("CGR_01", "Sfx_Coast_guard_rescue_intro_sequence_audio")]
	[InlineData("Airplane_4_Events_022_M", "Sfx_Airplane_intro_montage_audio")]
	[InlineData("Track_03_road_Mobile", "Sfx_Circuit_race_intro_audio_sequence")]
	[InlineData("Thief_Raid_Flag_Easy", "Sfx_Thief_raid_intro_montage_audio")]
	public void EachLevelPlaysItsIntroThenItsMusic(string level, string intro)
	{
		Play.Fresh();
		Play.Load(level);
		Assert.Equal(intro, Playing(Channel("Audio", "Cinematics")));
		Engine.RunSeconds(2.5f);
		Assert.Equal("Sfx_Music_in_game_loop", Playing(Channel("Audio", "Music_in_Game")));
	}

	[Fact]
	public void ARoundPlaysItsIntroThenItsLoopsAndAfterTheOutroItsMusicAndTheSuccessJingle()
	{
		Play.Fresh();
		Play.Load("Firefighter_01_M");
		Assert.Equal("Sfx_Firefighting_intro_montage_mix", Playing(Channel("Audio", "Cinematics")));
		GameObject fire = new GameObject("Fire");
		// The broadcast gives the new fire object its own Burning channel, which is checked after
		// 25 seconds and again after completion.
		Messenger<FireAudio>.Broadcast("Audio", new FireAudio { audio = FireFighterAudio.Audio.FireBurning, gameObject = fire });
		Engine.RunSeconds(25f);
		Assert.Equal("Sfx_Fire_burning_loop", Playing(AudioManager.instance.GetAudioSource(fire, "Burning")));
		Assert.Equal("Sfx_Music_in_game_loop", Playing(Channel("Audio", "Music_in_Game")));
		Assert.Equal("Sfx_Background_sounds_loop_1", Playing(Channel("Audio", "Environment")));
		Assert.Equal("Sfx_Water_hose_loop", Playing(Channel("Audio", "Hose")));

		Assert.True(AudioManager.instance.isPlaying(fire, "Burning", "Sfx_Fire_burning_loop"));
		// A won round stops the burning loop at once and starts the outro. Two UI one-shots are
		// already queued at that point, and the success jingle is expected as the third after 25
		// more seconds.
		Messenger<bool>.Broadcast("CompleteLevel", true);
		Assert.Equal("silent", Playing(AudioManager.instance.GetAudioSource(fire, "Burning")));
		Assert.False(AudioManager.instance.isPlaying(fire, "Burning", "Sfx_Fire_burning_loop"));
		Assert.Equal("Sfx_Firefighting_outro_montage_mix", Playing(Channel("Audio", "Cinematics")));
		Assert.Equal(2, Channel("Audio", "UI").oneShots.Count);
		Engine.RunSeconds(25f);
		Assert.Equal("Sfx_Music_in_game_loop", Playing(Channel("Audio", "Music_in_Game")));
		Assert.Equal("Sfx_Background_sounds_loop_2", Playing(Channel("Audio", "Environment")));
		Assert.Equal("Sfx_success_jingle", Channel("Audio", "UI").oneShots[2].name);
	}

	[Fact]
	public void PauseHoldsWhatPlaysResumeGoesOnAndALossPlaysTheFailureJingle()
	{
		Play.Fresh();
		Play.Load("Thief_Raid_Flag_Easy");
		Engine.RunSeconds(3f);
		// The wire cue is broadcast just before pausing. After resuming, the rope channel and the
		// cinematics stay silent, and the wire sound only plays after 4 more seconds.
		Messenger<ThiefRaidAudio.AudioEnum, string>.Broadcast("Audio", ThiefRaidAudio.AudioEnum.WireDown, null);
		Steps.Click("Popups/Pause");
		Assert.False(Channel("Audio", "Music_in_Game").isPlaying);
		Engine.RunSeconds(2f);
		Steps.Click("Popups/PauseMenu/Resume");
		Assert.True(Channel("Audio", "Music_in_Game").isPlaying);
		Assert.False(Channel("Audio", "Cinematics").isPlaying);
		Assert.False(Channel("Audio", "Rope").isPlaying);
		Engine.RunSeconds(4f);
		Assert.Equal("Sfx_wire_down", Playing(Channel("Audio", "Rope")));

		Messenger<bool>.Broadcast("CompleteLevel", false);
		// A lost round's first UI one-shot must be the failure jingle.
		Assert.Equal("Sfx_failure_jingle", Channel("Audio", "UI").oneShots[0].name);
	}

	[Fact]
	public void TheRaidsFootstepsGoOnFromClipToClipWhileTheRunnerRuns()
	{
		Play.Fresh();
		Play.Load("Thief_Raid_Flag_Easy");
		// After 7 seconds of running, the footsteps must be on the clip ending in _6.
		Engine.RunSeconds(7f);
		Assert.Equal("Sfx_minifig_running_6", Playing(Channel("Audio", "Running")));
	}

	[Fact]
	public void TheChaseWarnsInItsLastSecondsAndItsOutroDropsTheSirenAndTheCar()
	{
		Play.Fresh();
		Play.Load("Chase_01_M");
		Engine.RunSeconds(3f);
		Assert.Equal("Sfx_other_vehicle's_engine_loop", Playing(AudioManager.instance.GetAudioSource(Object.FindObjectOfType<TrackBot>().gameObject, "AI")));
		Assert.Equal("Sfx_sirene_loop_2", Playing(Channel("Audio", "Sirene")));
		// The warning must be silent 0.4 seconds after the timer is set to 20.5 and playing 0.6
		// seconds after, so its start falls between those two points.
		Object.FindObjectOfType<GameTimer>().remaining = 20.5f;
		Engine.RunSeconds(0.4f);
		Assert.Equal("silent", Playing(Channel("Audio", "TimerWarnning")));
		Engine.RunSeconds(0.2f);
		Assert.Equal("Sfx_timer_warning_loop", Playing(Channel("Audio", "TimerWarnning")));

		Messenger<bool>.Broadcast("CompleteLevel", true);
		// After a won chase the siren channel no longer exists, and the warning is still off one
		// frame later.
		Assert.Null(Channel("Audio", "Sirene"));
		Assert.False(Channel("Audio", "TimerWarnning").isPlaying);
		Assert.Equal("Sfx_Police_chase_outro_sequence_audio", Playing(Channel("Audio", "Cinematics")));
		Engine.Frame();
		Assert.False(Channel("Audio", "TimerWarnning").isPlaying);
	}

	[Fact]
	public void TheEmergencyDriveLoopsOutlastTheirClips()
	{
		Play.Fresh();
		Play.Load("Emergency_01");
		Engine.RunSeconds(25f);
		// After 25 seconds the engine, skid and music loops must all still be playing, and the
		// music must still play 25 seconds after completion.
		Assert.Equal("Sfx_player's _vehicle_engine_low_rpm_loop", Playing(Channel("Audio", "EngineLow")));
		Assert.Equal("Sfx_SoftSkid_Loop", Playing(Channel("Audio", "Skidmark")));
		Assert.Equal("Sfx_Music_in_game_loop", Playing(Channel("Audio", "Music_in_Game")));
		Messenger<bool>.Broadcast("CompleteLevel", true);
		Engine.RunSeconds(25f);
		Assert.Equal("Sfx_Music_in_game_loop", Playing(Channel("Audio", "Music_in_Game")));
	}

	[Fact]
	public void TheOpponentsCrashSoundsOnItsCarAndTheSoftSkidLoopsAgainAfterACrash()
	{
		Play.Fresh();
		Play.Load("Track_03_road_Mobile");
		Engine.RunSeconds(2.5f);
		// The countdown is completed by hand before the skid cues are sent. The opponent's skid
		// plays on the RacerBot's own AICrashed channel.
		Messenger.Broadcast("CompleteCountdown");
		Messenger<RacerAudio.Audio, string>.Broadcast("Audio", RacerAudio.Audio.OpponentSkidmark, null);
		Assert.Equal("Sfx_Opponent_HardSkid", Playing(AudioManager.instance.GetAudioSource(Object.FindObjectOfType<RacerBot>().gameObject, "AICrashed")));
		Messenger<RacerAudio.Audio, string>.Broadcast("Audio", RacerAudio.Audio.PlayerSkidmark, null);
		// The player's skid leaves the Skidmark channel silent. After the generic skid cue and 21
		// seconds, the soft skid loop must be playing there.
		Assert.Equal("silent", Playing(Channel("Audio", "Skidmark")));
		Messenger<RacerAudio.Audio, string>.Broadcast("Audio", RacerAudio.Audio.Skidmark, null);
		Engine.RunSeconds(21f);
		Assert.Equal("Sfx_SoftSkid_Loop", Playing(Channel("Audio", "Skidmark")));
	}

	[Fact]
	public void TheShowroomMusicLoopsAndItsTurnSoundStopsWithTheTurn()
	{
		Play.Fresh();
		Play.Load("Garage");
		Steps.Click("UI/Right");
		// The rotation sound plays on the UI channel and must be silent by 1.2 seconds.
		Assert.Equal("Sfx_vehicle_rotation", Playing(Channel("Audio", "UI")));
		Engine.RunSeconds(1.2f);
		Assert.Equal("silent", Playing(Channel("Audio", "UI")));
		Steps.Category("Fire");
		Assert.Equal("Sfx_generic_selection", Channel("Audio", "UI").oneShots[0].name);
		Engine.RunSeconds(25f);
		Assert.Equal("Sfx_Music_showroom_loop", Playing(Channel("Audio", "Music_in_Game")));
	}

	[Fact]
	public void APlazaLoopStartsAsItWakesAndAMutedPlayerHearsNothing()
	{
		Play.Fresh();
		Play.Load("City");
		Assert.False(AudioListener.pause);
		User.instance.mute = true;
		Play.Load("Plaza");
		// The Plaza load reads the user's mute and pauses the AudioListener, while its music
		// source still counts as playing. Mute(false) then writes false back to the user.
		Assert.True(AudioListener.pause);
		Assert.Equal("Sfx_Music_showroom_loop", Playing(Channel("Audio", "Music")));
		AudioManager.instance.Mute(false);
		Assert.False(User.instance.mute);
	}

	[Fact]
	public void TheSoundToggleMutesTheGameTheChoiceHoldsInTheNextSceneAndItsToggleUnmutes()
	{
		Play.Fresh();
		Play.Load("City");
		Steps.Click("UIRoot/Camera/Anchor - Left/Buttons/Sound");
		Assert.True(AudioManager.instance.IsMute());
		// The city toggle's mute must still hold after the next scene loads, and the pause menu
		// toggle clears it on the user as well.
		Play.Load("Chase_01_M");
		Assert.True(AudioManager.instance.IsMute());
		Steps.Click("Popups/Pause");
		Steps.Click("Popups/PauseMenu/Sound");
		Assert.False(AudioManager.instance.IsMute());
		Assert.False(User.instance.mute);
	}

	[Fact]
	public void ACarSoundsIdleOrMovingAsATruckOrACar()
	{
		Play.Fresh();
		Play.Load("City");
		// The car is built with a still Movement. Each change of speed or type takes one frame to
		// switch the engine clip between still and moving, and between car and truck.
		GameObject car = new GameObject("Car", typeof(Runner), typeof(Movement));
		car.GetComponent<Movement>().maxSpeed = 0f;
		GenericCarAudio audio = car.AddComponent<GenericCarAudio>();
		Engine.Frame();
		Assert.Equal("Sfx_Other_vehicle's_engine_car_still_loop", Playing(AudioManager.instance.GetAudioSource(car, "Engine")));
		car.GetComponent<Movement>().maxSpeed = 10f;
		Engine.Frame();
		Assert.Equal("Sfx_Other_vehicle's_engine_car_moving_loop", Playing(AudioManager.instance.GetAudioSource(car, "Engine")));
		audio.type = GenericCarAudio.VehicleType.Truck;
		Engine.Frame();
		Assert.Equal("Sfx_Other_vehicle's_engine_truck_moving_loop", Playing(AudioManager.instance.GetAudioSource(car, "Engine")));
	}
}
