/*
 * Plays a logo fly-by that also scales global time. Timer advances by timerscale per second while
 * the logo moves along x at the same rate. Between timerend1 and timerend2, or between their
 * negatives, gamespeed falls 15 per second to a floor of 0.009; elsewhere it recovers 4 per second
 * toward 1. Passing TimerLimit in either direction resets Timer, flips timerscale, sets a fixed
 * rotation and restarts the audio. Setting finish hands movement over to FinishShow.
 */
using UnityEngine;

public class Logo : MonoBehaviour {
	
	private float Timer;
	public bool finish;
	public bool onetime;
	[SerializeField]
	private AudioSource playerAudio;
	public float timerscale = 100;
	public float timerend1=350,timerend2=358;
	public float TimerLimit=300;
	private float gamespeed = 1;
	Quaternion startrotation;
	// Use this for initialization
	void OnEnable() {
	audio.Play();	
	startrotation = transform.rotation;
	
	}
	
	// Update is called once per frame
	void Update () {
		if (!finish) LogoShow();
		else FinishShow();

	}
	void LogoShow()
	{
		Timer += timerscale * Time.deltaTime;
		if (Timer > timerend1 && Timer < timerend2)
		{
			if (gamespeed > 0.009f)
				gamespeed -= 15 * Time.deltaTime;
			else gamespeed = 0.009f;
		}
		else if (Timer < -timerend1 && Timer >-timerend2)
		{
			if (gamespeed > 0.009f)
				gamespeed -= 15 * Time.deltaTime;
			else gamespeed = 0.009f;		
		}
		else
		{
			if (gamespeed < 1)
				gamespeed += 4 * Time.deltaTime;
			if (Timer > TimerLimit)
			{
				audio.Stop();
				Timer =0;
				timerscale = -100;
				gamespeed = 1;
				Time.timeScale = gamespeed;
				transform.rotation = Quaternion.Euler(5.9f,-97f,44f);
				playerAudio.audio.pitch = 0.7f;
				audio.Play();
			}
			else if (Timer < -TimerLimit)
			{
				audio.Stop();
				Timer =0;
				timerscale = 100;
				gamespeed = 1;
				Time.timeScale = gamespeed;
				transform.rotation = Quaternion.Euler(startrotation.eulerAngles.x, 97,startrotation.eulerAngles.z);
				playerAudio.audio.pitch = 0.7f;
				audio.Play();
			}
			

		}
		Time.timeScale = gamespeed;
		// Player audio pitch follows time scale, so a scale of 1 gives a pitch of about 0.67 and
		// 0.009 gives 0.006.
		playerAudio.audio.pitch = Time.timeScale/1.5f;
		Vector3 pos = transform.position;
		pos.x += timerscale * Time.deltaTime;
		transform.position = pos;
	
	}
	void FinishShow()
	{
		// After the finish flag, the logo keeps moving only until Timer reaches 207 either way.
		if(Timer < 207 && Timer > -207)
		{
				Timer += timerscale * Time.deltaTime;
				Vector3 pos = transform.position;
				pos.x += timerscale * Time.deltaTime;
				transform.position = pos;
		}
	}
}
