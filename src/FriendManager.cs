/*
 * Builds and maintains the Friends scene's list of Amigo rows. Start subscribes to Facebook friend
 * loading and requests friends, preloads the Home scene with activation held back, and adds a
 * coins bar. MostrarAmigos creates a row for each registered friend, then starts a loop that asks
 * Photon for friend data every 5 seconds. Its callback, ActualizaState, restyles each row and
 * reorders them, online first and then by division, and refreshes the online counter. While a
 * challenge is pending, `scrollView.vertical` is off; this stops scrolling and also decides
 * whether an online friend's challenge button is shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class FriendManager : MonoBehaviour {
    
    /// <summary>
    /// Set in Awake. Amigo rows reach this manager through it.
    /// </summary>
    public static FriendManager instance;

    public Amigo prefabAmigos;
    public GameObject contentPanel;
    public Text numeroAmigos;
    public List<Amigo> objetosAmigos;
    public GameObject panelAmigos;
    public ScrollRect scrollView;
    public Image friendsImage;
    public GameObject padreBarra;
    public GameObject barraCoinsPrefab;

    private PhotonManager photonManager;
    private AsyncOperation async;
    /// <summary>
    /// Keeps a second refresh loop from starting while one is running.
    /// </summary>
    private bool refreshFriendsStarted;

    void Awake () {
        instance = this;
        objetosAmigos = new List<Amigo>();        
    }

    void Start () {
        this.photonManager = PhotonManager.instance;
        // MostrarAmigos runs when Facebook finishes loading friends, so the rows exist only after
        // that event.
        FacebookFacade.instance.AddObserver(FacebookFacade.Events.LoadFriends, MostrarAmigos, null);
        FacebookFacade.GetFriends();                

        // Home starts loading now but stays inactive until VuelveAHome allows activation.
        StartCoroutine(CargaEscenas());

        GameObject barraCoins = Instantiate(barraCoinsPrefab);
        // Parents the bar to the Canvas above `padreBarra`, without keeping its world position.
        barraCoins.transform.SetParent(padreBarra.GetComponentInParent<Canvas>().transform, false);
    }

    private void StartRefreshFriendStatus()
    {
        if(refreshFriendsStarted || !FacebookFacade.IsLoggedIn()){
            return;
        }
        refreshFriendsStarted = true;
        StartCoroutine(RefreshFriendStatus());
    }

    private IEnumerator RefreshFriendStatus()
    {        
        // Polls every 5 seconds while logged in. After logout the loop ends and the flag is
        // cleared, so the next MostrarAmigos can restart it.
        while(FacebookFacade.IsLoggedIn()){
            yield return new WaitForSeconds(5);
            // Registers ActualizaState before asking for data, so the Photon LoadFriends event
            // updates the rows.
            photonManager.AddObserver(PhotonManager.Events.LoadFriends, ActualizaState);
            photonManager.FindFriendsData(FacebookFacade.GetFriendsID());
        }
        refreshFriendsStarted = false;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))//Si es back
        {
            //Si se está mostrando un recibir reto
            if (UIOverlayHasSidoRetado.instance != null){
                // If a received challenge is on screen, the back key rejects it instead of leaving
                // the scene.
                UIOverlayHasSidoRetado.instance.RechazarReto();
            }            
            else{
                PhotonNetwork.isMessageQueueRunning = false;
                SceneManager.LoadScene("Home");
            }
        }
    }

    public void MostrarAmigos()
    {
        List<FacebookFriendData> listaDatosAmigos = FacebookFacade.GetFriendsList();
                
        foreach (FacebookFriendData friend in listaDatosAmigos)
        {
            // Friends who are not registered get no row.
            if(!friend.registered){
                continue;
            }
            
            Amigo newFriend = Instantiate(prefabAmigos);
            newFriend.SetPosition(contentPanel.transform);
            newFriend.Setup(friend);
            
            // Applies the status styling before the row is added and the list sorted.
            ActualizaObjetosDelEstado(newFriend, friend.status);

            
            objetosAmigos.Add(newFriend);
        }                

        OrdenPorConectadoYRango();
        UpdateLabelCuentaAmigos();
        recolocarPanel();
        StartRefreshFriendStatus();
    }
    
    public void ActualizaState()
    {       
        foreach (Amigo amigo in objetosAmigos)
        {
            // Reads the latest data for each row by its Facebook id, then reapplies the status and
            // the division badge.
            FacebookFriendData friend = FacebookFacade.GetFriendData(amigo.GetID());                        
            ActualizaObjetosDelEstado(amigo, friend.status);
            amigo.SetupDivision(friend.division);
        }
                
        OrdenPorConectadoYRango();
        UpdateLabelCuentaAmigos();
    }

    public void UpdateLabelCuentaAmigos()
    {
        int conectados = 0;
        
        OrdenPorConectadoYRango();
        
        foreach (Amigo actual in objetosAmigos)
        {           
            if (actual.IsOnline())
            {
                conectados++;
            }
        }

        numeroAmigos.text = conectados.ToString();

        // With no friend online the icon is tinted grey; otherwise it gets the warm yellow color.
        if (conectados == 0)
        {
            friendsImage.color = new Color(0.61f, 0.61f, 0.61f);            
        }
        else
        {
            friendsImage.color = new Color(1f, 0.76f, 0.01f);
        }
    }

    public void ActualizaObjetosDelEstado(Amigo amigo, int estado)
    {        
        // Cancels an outgoing challenge to a friend who has just gone offline. This happens before
        // the new status is stored.
        if (estado == 0 &&  amigo.retado)
        {
            amigo.CancelarReto();
        }
        amigo.SetStatus(estado);
        // Status 0 is offline, 1 is online and 2 is in a match. Any other value only updates the
        // stored status.
        if (estado == 0)
        {
            amigo.Amigo_Offline.gameObject.SetActive(true);
            amigo.retar.gameObject.SetActive(false);
            amigo.Status.color = new Color(0.427f, 0.494f, 0.561f);
            amigo.Status.text = I18NDictionary.Get("friend_offline", false);
            amigo.nombre.color = new Color(0.427f, 0.494f, 0.561f);
        }
        else if (estado == 1)
        {
            amigo.Amigo_Offline.gameObject.SetActive(false);
            // The challenge button appears only while scrolling is enabled, that is, while no
            // challenge is pending.
            amigo.retar.gameObject.SetActive(scrollView.vertical);
            amigo.Status.color = new Color(0.922f, 0.922f, 0.922f);
            amigo.Status.text = I18NDictionary.Get("friend_online", false);
            amigo.nombre.color = new Color(0.365f, 0.788f, 1f);
        }
        else if (estado == 2)
        {
            amigo.Amigo_Offline.gameObject.SetActive(false);
            amigo.retar.gameObject.SetActive(false);
            amigo.Status.color = new Color(0.922f, 0.922f, 0.922f);
            amigo.Status.text = I18NDictionary.Get("en_partida", false);
            amigo.nombre.color = new Color(0.365f, 0.788f, 1f);
        }
    }

    public void VuelveAHome()
    {
        // Requires CargaEscenas to have started in Start, since `async` is set there.
        async.allowSceneActivation = true;
    }

    IEnumerator CargaEscenas()
    {
        async = SceneManager.LoadSceneAsync("Home");
        async.allowSceneActivation = false;
        yield return async;
    }
    

    public void recolocarPanel()
    {
        int offsetPerFriend;
        if (objetosAmigos.Count <= 16)
        {
            offsetPerFriend = 16;
        }
        else
        {
            offsetPerFriend = 1000000;
        }

        // Moves the panel down 16 world units per friend when there are 16 friends or fewer. For
        // example, 10 friends move it down by 160.
        float nuevaY = panelAmigos.transform.position.y - (objetosAmigos.Count * offsetPerFriend);
        panelAmigos.transform.position = new Vector3(panelAmigos.transform.position.x, nuevaY, panelAmigos.transform.position.z);
    }

    public void InviteFriends()
    {
        FacebookFacade.InviteFriends();
        
        // With no rows yet, it asks Facebook for friends again, which triggers MostrarAmigos.
        if(objetosAmigos.Count == 0)
        {
            FacebookFacade.GetFriends();
        }
    }

    public void DesactivarReto(string ID, bool apagaEnciende )
    {
        // Passing true disables scrolling and hides the other rows' challenge buttons; false
        // restores both.
        scrollView.vertical = !apagaEnciende;
        foreach (Amigo actual in objetosAmigos)
        {
            // The challenging row is skipped, since its own button is managed by Amigo.
            if (actual.GetID() == ID)
            {
                continue;
            }
            if(actual.retar == null){
                Debug.Log("***************RETAR NULL*********************");
                continue;
            }
            actual.retar.gameObject.SetActive(!apagaEnciende);
        }
        // Reapplies the status styling, which hides the challenge buttons again for offline and
        // in-match friends.
        ActualizaState();
    }

    private int AmigosCompare(Amigo x, Amigo y)
    {
        if (x.IsOnline() != y.IsOnline())
        {
            // Booleans compare with true above false, so comparing y against x puts online friends
            // first. For example, an online friend in division 3 comes before an offline friend in
            // division 1.
            return y.IsOnline().CompareTo(x.IsOnline());
        }
        else
        {
            // Among friends with the same online state, the lower division comes first. For
            // example, division 2 comes before division 5.
            return x.GetDivision().CompareTo(y.GetDivision());
        }
    }

    private void OrdenPorConectadoYRango()
    {
        objetosAmigos.Sort(delegate (Amigo x, Amigo y)
        {
            return AmigosCompare(x, y);
        });

        for (int i = 0; i < objetosAmigos.Count; i++)
        {
            // Copies the sorted order into the sibling order, so the layout shows the rows in that
            // order.
            objetosAmigos[i].transform.SetSiblingIndex(i);
        }
    }
}
