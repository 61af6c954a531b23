/*
 * Plays a named clip from Items once on Source and returns its length in seconds, or logs a
 * warning and returns 0 when no entry matches.
 */
using UnityEngine;

public class SoundPack : MonoBehaviour 
{
    public AudioSource Source;
    public SoundItem[] Items;

    public float Play(string name)
    {
        foreach (var item in Items)
        {
            if (item.Name == name)
            {
                Source.PlayOneShot(item.Clip);
                return item.Clip.length;
            }
        }
        Debug.LogWarning("Effect not found");

        return 0;
    }
}
