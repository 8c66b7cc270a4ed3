/*
 * Holds the scene's background music and effect audio sources behind a static instance. The
 * background track keeps its playback position across stop and play, and its volume starts from
 * the saved music volume.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour {

    public static MusicManager instance;


    public AudioSource effectSoundSource;
    public AudioSource bgmusicSource;

    public AudioClip aircraftWarningEffect;
    public AudioClip countdownEffect;

    float musicTime;

	// Use this for initialization
	void Awake () {
        CreateInstance();
	}

    void Start() {

        musicTime = bgmusicSource.time;

        bgmusicSource.volume = GameController.instance.musicVolume;
    }

    void CreateInstance()
    {
        // Only the first MusicManager to wake becomes the instance; later ones stay alive but are
        // not reachable through it.
        if (instance == null)
        {
            instance = this;
        }
    }


    public void PlayCountDownEffect(float pitch)
    {
        effectSoundSource.pitch = pitch;
        effectSoundSource.PlayOneShot(countdownEffect, 1);
    }


    /// <summary>
    /// Pitch and volume drop by the same amount on each call. Player passes a growing value every
    /// frame, so the decline speeds up.
    /// </summary>
    public void SetBgMusicPitch(float drop)
    {
        bgmusicSource.pitch -= drop;
        bgmusicSource.volume -= drop;
    }

    public void PlayBgMusic()
    {
        if (!bgmusicSource.isPlaying)
        {
            // Restores the position saved by StopBgMusic, so playback resumes rather than
            // restarts.
            bgmusicSource.time = musicTime;
            bgmusicSource.Play();
        }
    }

    public void StopBgMusic()
    {
        if (bgmusicSource.isPlaying)
        {
            musicTime = bgmusicSource.time;
            bgmusicSource.Stop();
        }
    }

    public void PlayWarningEffect()
    {
        // Calling while any effect plays stops it instead of playing the warning, so repeated
        // calls alternate between play and stop.
        if (!effectSoundSource.isPlaying)
        {
            effectSoundSource.PlayOneShot(aircraftWarningEffect, 0.5f);
        }
        else
        {
            effectSoundSource.Stop();
        }
    }


}
