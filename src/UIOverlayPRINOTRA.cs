/*
 * A basic message overlay. The setters fill the title and message texts and store an optional
 * callback, and Close runs that callback, if set, before destroying the overlay. Each Awake points
 * the static instance at the newest overlay.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIOverlayPRINOTRA : MonoBehaviour
{
    // Singleton
    public static UIOverlayPRINOTRA instance;

    public Text title;
    public Text message;
    public Button btnAccept;

    public Action CallBackFunction = null;

    private void Awake()
    {
        instance = this;
    }

    public void Close()
    {
        if (CallBackFunction != null)
        {
            CallBackFunction();
        }

        // The callback runs before Destroy, so it still executes even if it opens another overlay.
        Destroy(this.gameObject);
    }

    public void SetTitle(string tit)
    {
        this.title.text = tit;
    }

    public void SetMessage(string msg)
    {
        this.message.text = msg;
    }

    public void SetCallBack(Action newCallback)
    {
        this.CallBackFunction = newCallback;
    }

    public delegate void Object();
}
