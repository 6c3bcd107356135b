// Stand-in for iTween: only AudioTo, which fades an AudioSource's volume over the given time.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    float from, to, time, elapsed;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void AudioTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.from = target.GetComponent<AudioSource>().volume;
        tween.to = (float)args["volume"];
        tween.time = (float)args["time"];
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        audio.volume = from + (to - from) * Mathf.Clamp01(elapsed / time);
        if (elapsed >= time) Destroy(this);
    }
}
