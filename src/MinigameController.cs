/*
 * Base for each minigame's controller. It ends the level once CompleteLevel is broadcast, either
 * by a trigger or by this class when a running timer reaches zero. OnCompleteLevel lets the
 * subclass compute score and studs and tear down, then banks and saves the studs and stops the
 * timer. A win completes the tutorial and starts the outro, whose CompleteOutro shows the results;
 * a loss plays the failure jingle and shows the results at once. Both paths then broadcast
 * CompleteMinigame with the subclass's type.
 */
using UnityEngine;

public abstract class MinigameController : MonoBehaviour {

    public abstract JobType type { get; }

    
    bool isTimeBased = false;
    bool timerCompleted = false;
	
	protected virtual void Awake() {
		Messenger.AddListener("CompleteOutro", OnCompleteOutro);
		Messenger<bool>.AddListener("CompleteLevel", OnCompleteLevel);
		
		GameTimer timer = FindObjectOfType(typeof(GameTimer)) as GameTimer;
		
		if (timer) {
			// A timer whose remaining time is zero at Awake never counts as time-based, so Update
			// never ends that level.
			isTimeBased = timer.remaining > 0 ? true : false;
		}
	}
	
	protected virtual void OnDestroy() {
        Messenger.RemoveListener("CompleteOutro", OnCompleteOutro);
		Messenger<bool>.RemoveListener("CompleteLevel", OnCompleteLevel);
	}

    void Update() {
    
    	GameTimer timer = FindObjectOfType(typeof(GameTimer)) as GameTimer;
    	
    	// timerCompleted makes expiry fire once; the CompleteLevel(false) it sends comes back into
    	// OnCompleteLevel.
    	if (isTimeBased && timer.remaining == 0 && !timerCompleted) {
    		OnTimerExpire();
    		timerCompleted = true;
    	}
    }
    
    void OnCompleteLevel(bool success) {
    
    	GameTimer timer = FindObjectOfType(typeof(GameTimer)) as GameTimer;
        Scoring scoring = FindObjectOfType(typeof(Scoring)) as Scoring;
        StudCounter counter = FindObjectOfType(typeof(StudCounter)) as StudCounter;
        
        // Subclasses run before counter.studs is read below, so the studs they set are what gets
        // added to the User.
        CalculateScore(scoring, timer, success);
        CalculateStuds(counter, timer, success);
        
        counter.SetEnable(false);
        Teardown();
        
        
        SingletonBehaviour<User>.instance.AddStuds(counter.studs);
        SingletonBehaviour<User>.instance.Save();
		
		Messenger.Broadcast("StopTimer", MessengerMode.DONT_REQUIRE_LISTENER);
		
		if (success) {
		
			CompleteTutorial();
			Messenger.Broadcast("BeginOutro", MessengerMode.DONT_REQUIRE_LISTENER);
		}
		else {
			
			Messenger<UIAudio.Audio>.Broadcast ("UI_Audio", UIAudio.Audio.FailureJingle, MessengerMode.DONT_REQUIRE_LISTENER);	
			
			UIPopupController.ShowResults(success);			
			Messenger<JobType, bool>.Broadcast("CompleteMinigame", this.type, success, MessengerMode.DONT_REQUIRE_LISTENER);
		}
    }

    void OnTimerExpire() {               
        Messenger<bool>.Broadcast("CompleteLevel", false, MessengerMode.DONT_REQUIRE_LISTENER);
    }
    
    void OnCompleteOutro() {

		bool success = true;
		
		Messenger<UIAudio.Audio>.Broadcast ("UI_Audio", UIAudio.Audio.SucessJingle, MessengerMode.DONT_REQUIRE_LISTENER);	
		
		UIPopupController.ShowResults(success);		
		Messenger<JobType, bool>.Broadcast("CompleteMinigame", this.type, success, MessengerMode.DONT_REQUIRE_LISTENER);
    }
    
    void CompleteTutorial() {
		
		MinigameTutorial tutorial = FindObjectOfType(typeof(MinigameTutorial)) as MinigameTutorial;
		
		if(null != tutorial) {
			tutorial.CompleteTutorial();
		}
    }

    protected abstract void CalculateScore(Scoring scoring, GameTimer timer, bool win); 
    protected abstract void CalculateStuds(StudCounter counter, GameTimer timer, bool win); 
    
    protected abstract void Teardown();   
}
