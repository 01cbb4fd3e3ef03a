/*
 * Runs a quick-chat menu: a button press sends an emoticon or phrase value to the opponent through
 * NetworkManager and shows it by the player's own header, and values coming back through
 * ShowReceivedEmoji are shown by the rival's header unless the rival is muted. Emoticon values
 * switch on one child of a parent panel, while phrase values fill a single text object with a
 * random localized option. The enum order drives both the emoticon-or-phrase choice and the child
 * index. The first send of the match also reports to analytics.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Controla el menú de emojis lanzable durante la partida.
/// </summary>
public class EmojiMenuController : MonoBehaviour
{
    /// <summary>
    /// Emoticon values must stay before TEXT_HOLA and phrase values from it on, because the send
    /// and receive paths split on that comparison. The emoticon child index is value minus one, so
    /// EMOJI_ANGRY (1) maps to slot 0 and EMOJI_JOKER (5) maps to slot 4. Inserting a value shifts
    /// the sent and received arrays alike.
    /// </summary>
    public enum Emojis
    {
        NONE,
        EMOJI_ANGRY,
        EMOJI_SLEEPY,
        EMOJI_EXCITED,
        EMOJI_CRYING,
        EMOJI_JOKER,
        TEXT_HOLA,
        TEXT_BIEN_JUGADO,
        TEXT_GRACIAS,
        TEXT_AMENAZA,
        TEXT_UPS,
        TEXT_ADIOS
    }

    /// <summary>
    /// Set in Awake, so the last instance awakened is the one other code reaches.
    /// </summary>
    public static EmojiMenuController instance;

    public GameObject EmojiMenu;
    public GameObject EmojiWindow;

    public GameObject SentEmojisParent;
    public GameObject[] SentEmojis;
    public GameObject SentText;
    
    public GameObject ReceivedEmojisParent;
    public GameObject[] ReceivedEmojis;
    public GameObject ReceivedText;

    public GameObject MyHeaderPivotPoint;
    public GameObject RivalHeaderPivotPoint;
    public Camera HeaderCamera;

    public Image[] MisElementosColoreables;
    public Image[] RivalElementosColoreables;

    public string[] TextHolaOptions;
    public string[] TextBienJugadoOptions;
    public string[] TextGraciasOptions;
    public string[] TextAmenazaOptions;
    public string[] TextUpsOptions;
    public string[] TextAdiosOptions;

    public Image iconSilencioRival;
    public Sprite spriteRivalOn;
    public Sprite spriteRivalOff;

    /// <summary>
    /// Mirrors whether EmojiMenu is active. ShowMenu and HideMenu must both update it so the toggle
    /// does not invert.
    /// </summary>
    private bool showingMenu = false;
    private bool rivalSilenced = false;

    /// <summary>
    /// Starts true and is cleared by the first SendEmoji, so analytics gets one event per instance.
    /// </summary>
    public bool unaVezPorPartido = true;

    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        SetMyColors();
    }

    private void SetMyColors()
    {
        Color colorEscudo = TeamsUtil.GetColorPrincipalTeam();
        for(int i=0; i<MisElementosColoreables.Length; i++)
        {
            MisElementosColoreables[i].color = colorEscudo;
        }
    }

    private void SetRivalColors()
    {
        Color colorEscudo = TeamsUtil.GetColorPrincipalVisitante();
        for (int i = 0; i < RivalElementosColoreables.Length; i++)
        {
            RivalElementosColoreables[i].color = colorEscudo;
        }
    }

    /// <summary>
    /// Returns the world position of the pivot with z dropped. It positions both the menu window
    /// and the sent displays.
    /// </summary>
    private Vector2 GetPivotPosition()
    {
        return MyHeaderPivotPoint.transform.position;
    }
    private Vector2 GetRivalPivotPosition()
    {
        return RivalHeaderPivotPoint.transform.position;
    }

    /// <summary>
    /// Envía un emoji al rival.
    /// </summary>
    public void SendEmoji()
    {
        // Closes the menu before reading the selection, so it also closes when the button carries
        // NONE.
        HideMenu();

        // Assumes the button that raised the click is still the selected object and has an
        // EmojiButton. Otherwise emojiButton or clickedButton is null.
        GameObject clickedButton = EventSystem.current.currentSelectedGameObject;
        EmojiButton emojiButton = clickedButton.GetComponent<EmojiButton>();
        Emojis emoji = emojiButton.emoji;
        if (emoji == Emojis.NONE) return;

        //Lo mostramos primero en mi lado y se lo mandamos al rival
        if (emoji<Emojis.TEXT_HOLA) ShowSentEmoji(emoji);
        else ShowSentText(emoji);

        // Only the enum value is sent. The receiver draws its own random phrase option, so the
        // wording can differ between the two sides.
        NetworkManager.instance.SendMessageEv(emoji);
        // Logs the league together with the name of the first value sent, for example "TEXT_HOLA".
        if (this.unaVezPorPartido)
        {
            AnalyticsPRINOTRA.Match_With_Chat(User.instance.league, emoji.ToString());
            this.unaVezPorPartido = false;
        }
    }

    private void ShowSentText(Emojis emoji)
    {
        SentText.SetActive(true);
        SentText.GetComponentInChildren<Text>().text = ChooseRandomText(emoji);
        SentText.transform.position = GetPivotPosition();
    }

    private void ShowSentEmoji(Emojis emoji)
    {
        SentEmojisParent.SetActive(true);
        foreach (GameObject g in SentEmojis)
        {
            g.SetActive(false);
        }
        // The panel is reset so that only one child is active at a time.
        SentEmojis[(int)emoji - 1].SetActive(true);
        SentEmojisParent.transform.position = GetPivotPosition();
    }

    private void ShowReceivedText(Emojis emoji)
    {
        ReceivedText.SetActive(true);
        ReceivedText.GetComponentInChildren<Text>().text = ChooseRandomText(emoji);
        ReceivedText.transform.position = GetRivalPivotPosition();
    }

    //Lo mostramos en el lado del rival, cuando el rival lo manda
    public void ShowReceivedEmoji(Emojis emoji)
    {
        // A muted rival's message is dropped before any colour or display change.
        if (rivalSilenced) return;//Nos ha silenciado

        // Recolours the rival elements on every received message.
        SetRivalColors();
        if (emoji >= Emojis.TEXT_HOLA)
        {
            ShowReceivedText(emoji);
            return;
        }

        ReceivedEmojisParent.SetActive(true);
        foreach (GameObject g in ReceivedEmojis)
        {
            g.SetActive(false);
        }
        ReceivedEmojis[(int)emoji - 1].SetActive(true);
        ReceivedEmojisParent.transform.position = GetRivalPivotPosition();        
    }

    /// <summary>
    /// Muestra el menú.
    /// </summary>
    public void ShowMenu()
    {
        // The menu cannot open while either sent display object is still active.
        if (IsShowingSentMessage()) return;

        EmojiMenu.SetActive(showingMenu ? false : true);
        showingMenu = !showingMenu;

        //Movemos la ventana hacia donde esté el botón de menú
        Vector2 pivot = GetPivotPosition();
        // Only the height follows the header pivot, and the window keeps its own x.
        EmojiWindow.transform.position = new Vector2( EmojiWindow.transform.position.x, pivot.y);
    }

    public void SilenceRival()
    {
        // Sets the icon to spriteRivalOff while the rival is muted. A message that is already
        // showing stays visible.
        rivalSilenced = !rivalSilenced;
        iconSilencioRival.sprite = rivalSilenced ? spriteRivalOff : spriteRivalOn;
    }

    private bool IsShowingSentMessage()
    {
        return SentEmojisParent.GetActive() || SentText.GetActive();
    }
    private void HideMenu()
    {
        EmojiMenu.SetActive(false);
        showingMenu = false;
    }

    /// <summary>
    /// Random.Range with ints excludes the maximum, so three options give index 0, 1 or 2. An empty
    /// options array throws. The chosen key is looked up in I18NDictionary, and non-phrase values
    /// return an empty string.
    /// </summary>
    private string ChooseRandomText(Emojis textType)
    {
        if (textType == Emojis.TEXT_HOLA)
        {
            string random = TextHolaOptions[Random.Range(0, TextHolaOptions.Length)];
            return I18NDictionary.Get(random);
        }
        if (textType == Emojis.TEXT_BIEN_JUGADO)
        {
            string random = TextBienJugadoOptions[Random.Range(0, TextBienJugadoOptions.Length)];
            return I18NDictionary.Get(random);
        }
        if (textType == Emojis.TEXT_GRACIAS)
        {
            string random = TextGraciasOptions[Random.Range(0, TextGraciasOptions.Length)];
            return I18NDictionary.Get(random);
        }
        if (textType == Emojis.TEXT_AMENAZA)
        {
            string random = TextAmenazaOptions[Random.Range(0, TextAmenazaOptions.Length)];
            return I18NDictionary.Get(random);
        }
        if (textType == Emojis.TEXT_UPS)
        {
            string random = TextUpsOptions[Random.Range(0, TextUpsOptions.Length)];
            return I18NDictionary.Get(random);
        }
        if (textType == Emojis.TEXT_ADIOS)
        {
            string random = TextAdiosOptions[Random.Range(0, TextAdiosOptions.Length)];
            return I18NDictionary.Get(random);
        }
        return string.Empty;
    }
}
