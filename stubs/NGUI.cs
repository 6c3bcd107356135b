// Stand-in for the NGUI 2 widgets that the game's scripts use. Nothing is drawn: the widgets keep their
// text, sprite names and values, a click is the "OnClick" message, and the alpha tween runs by frame.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public void MarkAsChanged() { }
    public void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName = "";
}

public class UIFilledSprite : UISprite
{
    public float fillAmount = 1;
}

public class UISlider : MonoBehaviour
{
    public float sliderValue;
}

public class UIImageButton : MonoBehaviour
{
    public UISprite target;
    public string normalSprite, hoverSprite, pressedSprite;
}

public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    void OnClick()
    {
        (target ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}

public class TweenAlpha : MonoBehaviour
{
    public float alpha = 1;
    public GameObject eventReceiver;
    public string callWhenFinished;
    float from, to, duration, elapsed;

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tween = go.GetComponent<TweenAlpha>() ?? go.AddComponent<TweenAlpha>();
        tween.from = tween.alpha;
        tween.to = alpha;
        tween.duration = duration;
        tween.elapsed = 0;
        tween.enabled = true;
        return tween;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        alpha = from + (to - from) * Mathf.Clamp01(elapsed / duration);
        if (elapsed < duration) return;
        enabled = false;
        if (eventReceiver) eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
    }
}

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        go.transform.parent = parent.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.layer = parent.layer;
        return go;
    }
}
