/*
 * Plays one randomly picked death clip and removes its object when that clip's length has elapsed;
 * dieClipList needs at least one clip, as Random.Range(0, Count) returns an index from 0 to Count
 * - 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyDieSoundController : MonoBehaviour
{
    public List<AudioClip> dieClipList;
    void Start()
    {
        int randomIndex = Random.Range(0, dieClipList.Count);
        AudioClip clipSound = dieClipList[randomIndex];
        GetComponent<AudioSource>().clip = clipSound;
        if (Constants.CanPlaySound())
        {
            GetComponent<AudioSource>().Play();
            GetComponent<AudioSource>().volume = Constants.GetSoundFxVolume();
        }

        Destroy(gameObject, GetComponent<AudioSource>().clip.length);
    }

    void DestroyThis()
    {
        Destroy(gameObject);
    }
}
