using UnityEngine;

/// <summary>
/// Base of the full-screen windows; Close removes the window unless a screen does more.
/// </summary>
public class BasicWindow : MonoBehaviour
{
    public virtual void Close()
    {
        Destroy(gameObject);
    }
}
