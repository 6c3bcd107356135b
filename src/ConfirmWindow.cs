/*
 * A yes/no dialog built from a Resources prefab. The caller reads CreateInstance, passes the
 * message to InitConfirmWindow and sets YesEvent or NoEvent if needed. Each button runs its
 * callback, if one is set, and then destroys the dialog. On Start the dialog reparents itself
 * under the window anchor at z -500.
 */
using UnityEngine;

public class ConfirmWindow : MonoBehaviour {
    public delegate void YesEventDelegate();
    public delegate void NoEventDelegate();

    public UILabel messageLabel;

    public YesEventDelegate YesEvent;
    public NoEventDelegate NoEvent;

    void Start()
    {
        transform.parent = WindowsController.Instance.UIAnchor.transform;
        transform.localPosition = new Vector3(0, 0, -500);
        transform.localScale = Vector3.one;
    }

    /// <summary>
    /// This is a property, but each read instantiates a new dialog.
    /// </summary>
    public static ConfirmWindow CreateInstance
    {
        get
        {
            ConfirmWindow win = ((GameObject)Instantiate(Resources.Load("Windows/ConfirmWindow", typeof(GameObject)))).GetComponent<ConfirmWindow>();
            // Start runs after this and overwrites this z shift when it sets localPosition to (0,
            // 0, -500).
            win.transform.localPosition = new Vector3(win.transform.localPosition.x, win.transform.localPosition.y, win.transform.localPosition.z - 500);
            
            return win;
        }
    }

    public void InitConfirmWindow(string message)
    {
        messageLabel.text = message;
    }

    public void YesAction()
    {
        // The dialog closes even when no callback was assigned.
        if (YesEvent != null)
        {
            YesEvent();
        }
        GameObject.Destroy(gameObject);
    }

    public void NoAction()
    {
        if (NoEvent != null)
        {
            NoEvent();
        }
        GameObject.Destroy(gameObject);
    }
}
