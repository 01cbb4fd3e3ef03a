/*
 * Drives one friend row in the friends list: it stores the friend's id, status and division, fades
 * the row in, shows a division badge and loads the profile picture. Sending a challenge slides the
 * row's movable objects to the `referencia` position and shows the cancel button once they arrive.
 * It also starts a 30 second timeout and asks FriendRequestManager to send the request; on success
 * FriendManager locks the other rows. A failed send, the timeout and a manual cancel all go
 * through CancelarReto, which undoes the challenge and slides the objects back to
 * `referenciaPaTras`. `transport` holds the slide coroutine that is running, so a new slide or a
 * cancel can stop it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Amigo : MonoBehaviour {

    public Image Amigo_Offline;
    public Button retar;
    public Text Status;
    public Text nombre;
    public Image foto;
    public Image topDivisionImage;
    public Image normalDivisionImage;
    public Text divisionText;
    public GameObject objetosADesplazar;
    public GameObject referencia;
    public GameObject referenciaPaTras;
    public GameObject cancelar;

    /// <summary>
    /// Set while this row has an outgoing challenge. FriendManager checks it to cancel the
    /// challenge when the friend goes offline.
    /// </summary>
    public bool retado;    

    private string ID;
    /// <summary>
    /// Set from RetarAmigo until CancelarReto clears it. CancelarReto tears the challenge down only
    /// while this is set; otherwise it just slides the row back.
    /// </summary>
    private bool matchLaunch;
    /// <summary>
    /// 0 means offline, and IsOnline treats any other value as online. FriendManager styles 1 and 2
    /// differently.
    /// </summary>
    private int status;
    private int division;
    /// <summary>
    /// This is compared against a squared distance, so a slide stops within about 0.22 world units
    /// of its target (the square root of 0.05).
    /// </summary>
    private float marginFinalPosition = 0.05f;
    private Coroutine transport;

    private CanvasGroup canvasGroup;

    /// <summary>
    /// Needs a CanvasGroup on the same object. The row starts invisible and fades to full opacity
    /// over one second.
    /// </summary>
    void Start () {
        status = 0;
        canvasGroup = GetComponent<CanvasGroup>();
        canvasGroup.alpha = 0;
        StartCoroutine(FadeTo(1.0f, 1.0f));
    }

    public void increaseAlpha(float amount)
    {
        canvasGroup.alpha += amount;
        
    }
    public void SetID(string newID)
    {
        ID = newID;
    }

    public string GetID()
    {
        return ID;
    }

    public void SetDivision(int newDivision)
    {
        division = newDivision;
    }

    public int GetDivision()
    {
        return division;
    }

    public int GetStatus()
    {
        return status;
    }

    public bool IsOnline()
    {
        return status != 0;
    }

    public void SetStatus(int newStatus)
    {
        status = newStatus;
    }

    public void RetarAmigo()
    {
        matchLaunch = true;
        retar.gameObject.SetActive(false);
        retado = true;
        // Stops any slide already running so that two coroutines don't both move
        // `objetosADesplazar`.
        if (transport != null) StopCoroutine(transport);
        // ActiveCancelButton is passed as the callback, so the cancel button appears only after
        // the slide reaches `referencia`.
        transport = StartCoroutine(TransportButtonTo(referencia.transform, ActiveCancelButton));
        // After 30 seconds TimeOutReto calls CancelarReto. CancelarReto cancels this invoke first,
        // so an earlier cancel stops the timeout.
        Invoke("TimeOutReto", 30);
        // SendMatchRequest returns false when the private match can't be created. In that case the
        // whole challenge is rolled back at once.
        if (FriendRequestManager.GetInstance().SendMatchRequest(ID, this))
        {
            FriendManager.instance.DesactivarReto(ID, true);
        }
        else
        {
            CancelarReto();
        }
    }

    public void AceptarReto()
    {
        FriendRequestManager.GetInstance().AcceptMatchRequest(ID);
    }

    public void CancelarReto()
    {
        CancelInvoke("TimeOutReto");
        if (matchLaunch)
        {
            cancelar.SetActive(false);
            retar.gameObject.SetActive(true);
            FriendManager.instance.DesactivarReto(ID, false);
            FriendRequestManager.GetInstance().CancelRequest();
            retado = false;
            StopCoroutine(transport);
            matchLaunch = false;
        }
        // Runs whether or not a challenge was active, so every call sends the row back to
        // `referenciaPaTras`.
        transport = StartCoroutine(TransportButtonTo(referenciaPaTras.transform));
    }

    private void ActiveCancelButton()
    {
        cancelar.SetActive(true);
    }

    IEnumerator TransportButtonTo( Transform reference, Action callback = null)
    {        
        int speed = 5;        
        float time = 0.0f;
        // Only the x of the reference is used; the row keeps its current y.
        Vector2 finalPosition = new Vector2(reference.position.x, objetosADesplazar.transform.position.y);
        while (!IsOnFinishPosition(finalPosition))
        {            
            // `time` grows by five times the frame time, and Lerp clamps it at 1. At 60 fps it
            // gains about 0.083 a frame, reaching 1 after about 12 frames, when Lerp returns the
            // target exactly and the loop ends.
            time += Time.deltaTime * speed;
            objetosADesplazar.transform.position = Vector2.Lerp(objetosADesplazar.transform.position , finalPosition, time );
            yield return new WaitForEndOfFrame();
        }
        if(callback != null)
        {
            callback();
        }
    }

    private bool IsOnFinishPosition(Vector2 finalPosition)
    {
        return (((Vector2) objetosADesplazar.transform.position) - finalPosition).sqrMagnitude <= marginFinalPosition;
    }

    public void Setup(FacebookFriendData friend)
    {
        // Sets the display name in upper case. The GameObject name set below is "Amigo" plus the
        // id.
        nombre.text = friend.name.ToUpper();
        division = friend.division;
        SetupDivision(friend.division);        
        SetID(friend.id);
        SetStatus(friend.status);
        name = "Amigo" + friend.id;
        if (!string.IsNullOrEmpty(friend.img)){
            StartCoroutine(LoadPictureEnumerator(friend.img, delegate(Texture2D pictureTexture)
            {
                // Takes the 128×128 region at the texture's bottom-left corner, with the pivot at
                // the sprite's bottom-left.
                foto.sprite = Sprite.Create(pictureTexture, new Rect(0, 0, 128, 128), new Vector2(0, 0));
            }));
        }
    }

    delegate void LoadPictureCallback(Texture2D texture);
    
    private IEnumerator LoadPictureEnumerator(string url, LoadPictureCallback callback)
    {
        WWW www = new WWW(url);
        yield return www;
        callback(www.texture);
    }

    /// <summary>
    /// SetParent keeps the current world position. The scale is then fixed at 1.13 on every axis.
    /// </summary>
    public void SetPosition(Transform reference)
    {

        this.transform.SetParent(reference);
        this.transform.localScale = new Vector3(1.13f, 1.13f, 1.13f);
    }

    public void SetupDivision(int newDivision)
    {
        division = newDivision;
        DivisionManager divManager = DivisionManager.instance;
        // The top division shows only its own image. Any other division shows the normal badge
        // tinted by DivisionManager, with the number in white.
        if (divManager.IsMaxDivision(division))
        {
            topDivisionImage.gameObject.SetActive(true);
            normalDivisionImage.gameObject.SetActive(false);
            divisionText.gameObject.SetActive(false);
        }
        else
        {
            topDivisionImage.gameObject.SetActive(false);
            normalDivisionImage.gameObject.SetActive(true);
            normalDivisionImage.color = divManager.GetColor(newDivision);
            divisionText.gameObject.SetActive(true);
            divisionText.text = newDivision.ToString();
            divisionText.color = Color.white;
        }
    }

    void TimeOutReto()
    {
        CancelarReto();
    }

    private IEnumerator FadeTo(float aValue, float aTime)
    {
        {
            float alpha = canvasGroup.alpha;
            // Interpolates from the starting alpha toward aValue as t rises by the frame time over
            // aTime. With aTime 1 at 60 fps this takes about 60 frames.
            for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime)
            {
                canvasGroup.alpha = Mathf.Lerp(alpha, aValue, t);
                yield return null;
            }
            
        }
    }
}
