/*
 * Shows the elapsed time as hour:min:sec in an on-screen label and can pause and resume. stop
 * starts true, so the label reads 0:0:0 until Resume.
 */
using UnityEngine;

public class TimerLaps : MonoBehaviour
{
	public float posX = 10;
	public float posY = 100;
	public float width = 100;
	public float heigth = 100;
	public bool stop = true;

	private float startTimer;
	private float currentTime;
	private float sec;
	private int min, hour;
	private float pauseTime;

	void Start()
	{
		startTimer = (int)Time.time;
	}

	void FixedUpdate()
	{
		// This works out as currentTime = Time.time - startTimer, e.g. 130 - 5 gives 125, shown as
		// 0:2:5.
		currentTime += Time.time - (startTimer + currentTime);
		if (stop==false) 
		{
			sec = currentTime % 60;
			min = (int)currentTime/60 % 60;
			hour = (int)currentTime/3600;
		}
	}

	public void Pause()
	{
		stop = true;
		pauseTime = currentTime;
	}

	public void Resume()
	{
		stop = false;
		// The paused time is taken out of the count from here on.
		startTimer += currentTime - pauseTime;
		// E.g. paused at 40 and resumed at 70: startTimer grows by 30 and currentTime returns to
		// 40.
		currentTime -= currentTime - pauseTime;
	}

	public void Restart()
	{
		startTimer = (int)Time.time;
	}

	void OnGUI()
	{
		GUI.Label (new Rect(posX, posY, width, heigth),hour+":"+min+":"+sec);
	}
}
