/*
 * Picks and plays background music for the current level. Awake finds the object tagged
 * "SceneManager" for its SceneManger component and takes the AudioSource on this object. The play
 * methods choose a clip from sceneManger.level and, only when Constants allows music, start it
 * looping at the saved music volume. The remaining methods stop, pause, resume or lower that same
 * source.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelSoundController : MonoBehaviour
{
    /// <summary>
    /// Clips indexed by position: castle levels use 0–4, and forest levels cycle through 0–8.
    /// </summary>
    public List<AudioClip> levelAudioClips;

    private AudioSource audioSource;
    private SceneManger sceneManger;

    private void Awake()
    {
        sceneManger = GameObject.FindWithTag("SceneManager").GetComponent<SceneManger>();
        audioSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Levels 0–4 get clips 0–4; any other level keeps whatever clip the source already had.
    /// </summary>
    public void PlayCastleLevelMusic()
    {
        switch (sceneManger.level)
        {
            case 0:
                audioSource.clip = levelAudioClips[0];
                break;
            case 1:
                audioSource.clip = levelAudioClips[1];
                break;
            case 2:
                audioSource.clip = levelAudioClips[2];
                break;
            case 3:
                audioSource.clip = levelAudioClips[3];
                break;
            case 4:
                audioSource.clip = levelAudioClips[4];
                break;
        }

        // When music is off, the clip is still assigned but not played.
        if (Constants.CanPlayMusic())
        {
            audioSource.Play();
            audioSource.loop = true;
            audioSource.volume = Constants.GetMusicVolume();
        }
    }
    
    /// <summary>
    /// Forest levels cycle through nine clips, with clip = level mod 9. For example, level 13 gets
    /// clip 4 and level 18 gets clip 0. Levels above 19 keep the previous clip.
    /// </summary>
    public void PlayForestLevelMusic()
    {
        switch (sceneManger.level)
        {
            case 0:
                audioSource.clip = levelAudioClips[0];
                break;
            case 1:
                audioSource.clip = levelAudioClips[1];
                break;
            case 2:
                audioSource.clip = levelAudioClips[2];
                break;
            case 3:
                audioSource.clip = levelAudioClips[3];
                break;
            case 4:
                audioSource.clip = levelAudioClips[4];
                break;
            case 5:
                audioSource.clip = levelAudioClips[5];
                break;
            case 6:
                audioSource.clip = levelAudioClips[6];
                break;
            case 7:
                audioSource.clip = levelAudioClips[7];
                break;
            case 8:
                audioSource.clip = levelAudioClips[8];
                break;
            case 9:
                audioSource.clip = levelAudioClips[0];
                break;
            case 10:
                audioSource.clip = levelAudioClips[1];
                break;
            case 11:
                audioSource.clip = levelAudioClips[2];
                break;
            case 12:
                audioSource.clip = levelAudioClips[3];
                break;
            case 13:
                audioSource.clip = levelAudioClips[4];
                break;
            case 14:
                audioSource.clip = levelAudioClips[5];
                break;
            case 15:
                audioSource.clip = levelAudioClips[6];
                break;
            case 16:
                audioSource.clip = levelAudioClips[7];
                break;
            case 17:
                audioSource.clip = levelAudioClips[8];
                break;
            case 18:
                audioSource.clip = levelAudioClips[0];
                break;
            case 19:
                audioSource.clip = levelAudioClips[1];
                break;
        }

        if (Constants.CanPlayMusic())
        {
            audioSource.Play();
            audioSource.loop = true;
            audioSource.volume = Constants.GetMusicVolume();
        }
    }

    

    public void StopMusic()
    {
        audioSource.Stop();
    }

    public void LowMusicVolume()
    {
        // Sets a fixed volume of 0.1 regardless of the saved music volume. A later play call
        // restores the saved volume.
        audioSource.volume = .1f;
    }
    
    public void PauseMusic()
    {
        audioSource.Pause();
    }
    
    /// <summary>
    /// Plays without checking Constants.CanPlayMusic.
    /// </summary>
    public void PlayPausedMusic()
    {
        audioSource.Play();
    }
}
