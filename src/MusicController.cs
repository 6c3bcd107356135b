using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the menu or the battle music on its AudioSource; FaddingSound turns the music down over half
/// a second, and the next track starts at full volume.
/// </summary>
public class MusicController : MonoBehaviour
{
    public static MusicController Instance;

    public AudioClip menuSound;
    public AudioClip battleSound;

    void Awake()
    {
        Instance = this;
    }

    public void StartMenuSound()
    {
        PlaySound(menuSound);
    }

    public void StartBattleSound()
    {
        PlaySound(battleSound);
    }

    public void FaddingSound()
    {
        StartCoroutine("Fadding");
    }

    private void PlaySound(AudioClip clip)
    {
        StopCoroutine("Fadding");
        audio.volume = 1.0f;
        if (audio.clip == clip && audio.isPlaying) return;
        audio.clip = clip;
        audio.Play();
    }

    IEnumerator Fadding()
    {
        while (audio.volume > 0)
        {
            audio.volume = Mathf.Clamp01(audio.volume - Time.deltaTime * 2);
            yield return 0;
        }
    }
}
