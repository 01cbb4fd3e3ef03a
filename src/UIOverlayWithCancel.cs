/*
 * Modal dialog with a title, a message, and accept and cancel buttons. Callers set texts and
 * callbacks after it exists. Close runs the accept callback and cancelAction the cancel callback,
 * and each then destroys the dialog, so each callback runs at most once. The static instance
 * points to the most recently awakened dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIOverlayWithCancel : MonoBehaviour {

    public static UIOverlayWithCancel instance;
    public Text title;
    public Text message;
    public Button btnAccept;
    public Button btnCancel;
    private System.Action CallBackFunction;
    private System.Action CancelCallBackFunction;

   
    void Awake() {
        instance = this;
    }

    public void Close()
    {
        // The callback runs before Destroy, and Unity removes the object only at the end of the
        // frame, so the callback can still read these fields.
        CallBackFunction?.Invoke();
        Destroy(gameObject);
    }

    public void SetTitle(string tit)
    {
        title.text = tit;
    }

    public void SetMessage(string msg)
    {
        message.text = msg;
    }

    public void SetAcceptKey(string key)
    {
        string text = I18NDictionary.Get(key, false);
        // Setting the I18N key as well keeps the label from reverting if that component later
        // refreshes the text.
        btnAccept.GetComponentInChildren<I18N>().key = key;
        btnAccept.GetComponentInChildren<Text>().text = text;

    }


    public void SetCancelKey(string key)
    {
        string text = I18NDictionary.Get(key, false);
        btnCancel.GetComponentInChildren<I18N>().key = key;
        btnCancel.GetComponentInChildren<Text>().text = text;
    }


    public void SetCallBack(System.Action newCallback)
    {
        CallBackFunction = newCallback;
    }


    public void SetCancelCallBack(System.Action newCallback)
    {
        CancelCallBackFunction = newCallback;
    }


    public void cancelAction() {
        CancelCallBackFunction?.Invoke();
        Destroy(gameObject);
    }

}
