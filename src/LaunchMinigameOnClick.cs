using UnityEngine;

/// <summary>
/// Button in the difficulty picker; type and difficulty are filled in by InitLaunchMinigame.
/// </summary>
public class LaunchMinigameOnClick : UI3DButton {

	public JobType type;
	
	public UISprite spriteDifficulty;
	
	int m_difficulty;
	
	public int difficulty { 
		get { return m_difficulty; }
		set { 
			m_difficulty = value;
			string difficultyName = "Star";
			// Difficulty 0 shows "1Star", difficulty 1 shows "2Stars", and so on.
			if ((m_difficulty+1) > 1)
				difficultyName = "Stars";
			
			if (spriteDifficulty == null)
				return;
			
			spriteDifficulty.spriteName = (m_difficulty+1).ToString() + difficultyName;
		    spriteDifficulty.MakePixelPerfect();
		}
	}
	
	/// <summary>
	/// Disables the collider so repeated taps do not queue extra launches, then waits half a second
	/// before launching.
	/// </summary>
	public void OnClick() {
		
		Messenger<CityAudio.Audio, string>.Broadcast ("Audio", CityAudio.Audio.LaunchMinigame, null, MessengerMode.DONT_REQUIRE_LISTENER);	
		collider.enabled = false;		
		Invoke("LaunchMinigame",0.5f);
	}
	
	private void LaunchMinigame() {
		// A cancelled press launches nothing, and the button takes taps again.
		if(canceled) {
			collider.enabled = true;
			return;
		}
		
		SingletonBehaviour<User>.instance.CurrentJobType = type;
		// A sign stands on the Job node it was dispatched to; the picker's items on none.
		Job job = transform.parent.GetComponent<Job>();
		SingletonBehaviour<User>.instance.SetCurrentJob(job ? job.id : string.Empty);
		SingletonBehaviour<User>.instance.Save();
		
		SingletonBehaviour<MinigameLauncher>.instance.Launch(type, difficulty);
	}
}
