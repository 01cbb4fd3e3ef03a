/*
 * Shows one card on screen and moves it between the hand, the pointer and the board. Start finds
 * the BoardManager, GameManager and parent HandManager, fills the text meshes from data and
 * records the rest scale. Init stores the CardData and sets the face and rarity textures through
 * ControlDeTextura. SelectCard and UnselectCard only set flags (isMouseDown, dragging, finalDrag),
 * and Update turns those flags into motion each frame: it lifts the card, follows the pointer, or
 * glides toward finalPosition and then snaps to it. Start or DoStart must run before SelectCard,
 * because SelectCard uses gm.
 */
using UnityEngine;
using UnityEngine.UI;

public class Card : MonoBehaviour
{
    public bool _debug;
    public bool dragging;
    /// <summary>
    /// True while the card should travel toward finalPosition; MoveTo sets it, and SelectCard or an
    /// exact arrival in Update clears it.
    /// </summary>
    bool finalDrag;
    float distance;
    public Vector3 finalPosition;
    public BoardManager board;
    public Vector3 handPosition;
    bool played;

    public CardData data;

    public TextMesh nameText;
    public TextMesh topText;
    public TextMesh bottomText;
    public TextMesh leftText;
    public TextMesh rightText;
    public TextMesh teamText;
    public TextMesh positionText;

    GameManager gm;
    public Player owner;
    /// <summary>
    /// Every lerp in Update uses Time.deltaTime * 3 * speed; with speed 3 at 60 fps that is 0.15,
    /// so each frame closes about 15% of the remaining gap.
    /// </summary>
    float speed = 3;
    bool isMouseDown;
    Vector3 initialScale;
    Vector3 selectedScale;

    public float floatingZ = -1f;
    /// <summary>
    /// How far, in world units, the pointer must rise above initialSelectionY before a held card
    /// turns into a drag.
    /// </summary>
    float yToDrag = 0.01f;

    public GameObject Card3D;

    /// <summary>
    /// A value of 0 means no sample yet: SelectCard samples only when it is 0, and UnselectCard
    /// sets it back to 0.
    /// </summary>
    float initialSelectionY;

    /// <summary>
    /// Start overwrites this with three times the collider height.
    /// </summary>
    float yAddedWhenNotDragging = 2f;
    float zAddedWhenNotDragging = 0.2f;
    bool isOverlayCard;

    HandManager handManager;
    Quaternion initialRotation;

    public FaceLoader arrayCaras;
    public RarityDontDestroy arrayRarezas;

    void Awake()
    {

    }
    void Start()
    {
        // These lookups fill gm and board, which SelectCard, UnselectCard, PlayCard and Update all
        // use.
        board = FindObjectOfType<BoardManager>();
        gm = FindObjectOfType<GameManager>();
        handManager = GetComponentInParent<HandManager>();
        // The text meshes are filled only here, so data given to Init after Start shows up only if
        // DoStart is called again.
        UpdateInterfaceData();
        // Example: a BoxCollider 0.5 high gives a lift of 1.5 above handPosition while the card is
        // held.
        yAddedWhenNotDragging = gameObject.GetComponent<BoxCollider>().size.y * 3;

        // This is the rest scale that the drag, glide and snap branches of Update return to.
        initialScale = transform.localScale;
        selectedScale = new Vector3(1f, 1.219f, 0f);

        arrayCaras = FindObjectOfType<FaceLoader>();
        arrayRarezas = FindObjectOfType<RarityDontDestroy>();




    }

    public void DoStart()
    {
        // Rerunning Start repeats the lookups, refreshes the text and takes initialScale again
        // from the card's current scale.
        Start();
    }

    public void Init(Player ownerPlayer, CardData cd)
    {
        owner = ownerPlayer;
        data = cd;
        if (arrayCaras == null)
        { arrayCaras = FindObjectOfType<FaceLoader>(); }

        // Looks up the face texture by card Id; when none is found, the texture for Id 0 is used.
        Texture2D fotoLocal = arrayCaras.GetPlayerfaceTexture(cd.Id);

        if (fotoLocal == null)
        {
            Debug.Log("Texture is null " + cd.Id);
            fotoLocal = arrayCaras.GetPlayerfaceTexture(0);
        }

        Card3D.GetComponent<ControlDeTextura>().CambiarFoto(fotoLocal);


        if (arrayRarezas == null)
        { arrayRarezas = FindObjectOfType<RarityDontDestroy>(); }

        // Rarity counts from 1, so Rarity 1 reads rarezas[0] and Rarity 3 reads rarezas[2].
        Texture2D rarezaLocal = arrayRarezas.rarezas[cd.Rarity - 1];

        Card3D.GetComponent<ControlDeTextura>().CambiarRareza(rarezaLocal);




    }

    /// <summary>
    /// Same steps as the other Init overload, but owner is left as it was.
    /// </summary>
    public void Init(CardData cd)
    {
        data = cd;
        if (arrayCaras == null)
        { arrayCaras = FindObjectOfType<FaceLoader>(); }

        Texture2D fotoLocal = arrayCaras.GetPlayerfaceTexture(cd.Id);

        if (fotoLocal == null)
        {
            Debug.Log("Texture is null " + cd.Id);
            fotoLocal = arrayCaras.GetPlayerfaceTexture(0);
        }

            Card3D.GetComponent<ControlDeTextura>().CambiarFoto(fotoLocal);


        if (arrayRarezas == null)
        { arrayRarezas = FindObjectOfType<RarityDontDestroy>(); }

        Texture2D rarezaLocal = arrayRarezas.rarezas[cd.Rarity - 1];

        Card3D.GetComponent<ControlDeTextura>().CambiarRareza(rarezaLocal);




    }

    /// <summary>
    /// Actualiza la información mostrada en la lapida de la carta
    /// </summary>
    private void UpdateInterfaceData()
    {

        if (data != null)
        {
            // Each side value of 10 is shown as "A" and any other value as its number, for example
            // 7 as "7".
            if (data.Top == 10)
            {
                topText.text = "A";
            }
            else
            {
                topText.text = data.Top.ToString();
            }

            if (data.Left == 10)
            {
                leftText.text = "A";
            }
            else
            {
                leftText.text = data.Left.ToString();
            }

            if (data.Bottom == 10)
            {
                bottomText.text = "A";
            }
            else
            {
                bottomText.text = data.Bottom.ToString();
            }

            if (data.Right == 10)
            {
                rightText.text = "A";
            }
            else
            {
                rightText.text = data.Right.ToString();
            }

            nameText.text = data.Name.ToString();
            teamText.text = data.team.ToString();


            // Position codes 1–4 become GK, DF, MD and FW; any other code leaves positionText as
            // it was.
            switch (data.position)
            {
                case 1:
                    positionText.text = "GK";
                    break;
                case 2:
                    positionText.text = "DF";
                    break;
                case 3:
                    positionText.text = "MD";
                    break;
                case 4:
                    positionText.text = "FW";
                    break;
                default:
                    break;
            }

        }
    }

    void OnMouseDown()
    {
        
    }

    public void SelectCard()
    {
        gm.PlayCardMovementSound();
        // Each pointer ray is read at this camera-to-card distance, so the pointer is tracked at
        // the card's depth.
        distance = Vector3.Distance(transform.position, Camera.main.transform.position);

        // The first call of a selection stores the pointer's world y, which is the base for the
        // drag threshold in Update.
        if (initialSelectionY == 0)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            var p = ray.GetPoint(distance);
            initialSelectionY = p.y;
        }
      
    
        isMouseDown = true;
        // Clearing finalDrag stops any glide toward the hand, so Update's lift and drag branches
        // take over.
        finalDrag = false;
    }

    public void UnselectCard()
    {
        initialSelectionY = 0;
        // On the owner's turn, letting go plays the card; otherwise the card goes back to its hand
        // position.
        if (gm.IsPlayerTurn(owner))
        {
            isMouseDown = false;
            dragging = false;
            PlayCard();
        }
        else
        {
            MoveToHand();
            isMouseDown = false;
            dragging = false;
        }

        
    }

    void OnMouseUp()
    {

    }


    //Se llama al hacer una jugada sea la cartas robada o de la mano.
    public void PlayCard(Cell c = null)
    {
        // Once ChangeToPlayedCard has set played, further calls do nothing.
        if (!played)// Esto se asegura en realidad de que no puede invocar la misma carta en dos celdas distintas.
        {
            dragging = false;
            board.PlayCard(this, c);

        }
    }

    //Asigna la posicion final hacia la que se movera la carta
    public void MoveTo(Vector3 pos)
    {
        // This only records the target; Update then glides the card there frame by frame.
        finalDrag = true;
        finalPosition = pos;
         if (_debug) {
            Debug.Log("Se esta procediendo a mover la carta a la posicion = " + finalPosition.ToString());
        }
    }

    //Lo moveria a la mano
    public void MoveToHand()
    {
        MoveTo(handPosition);
    }

    public void Flip(int player, Color color)
    {
        MeshRenderer tempColor = this.GetComponent<MeshRenderer>();
        // Renderer.material gives this renderer its own material instance, so only this card is
        // tinted.
        tempColor.material.color = color;
    }

    #region Obtener datos
    //Cuales son los ataques de cada carta
    public int getTopAttack()
    {
        return data.Top;
    }

    public int getBottomAttack()
    {
        return data.Bottom;
    }

    public int getLeftAttack()
    {
        return data.Left;
    }

    public int getRightAttack()
    {
        return data.Right;
    }

    public CardData getCardData()
    {
        return data;
    }

    public Texture2D getFaceTexture()
    {
        return Card3D.GetComponent<ControlDeTextura>().foto;
    }
    #endregion

    public void ChangeToPlayedCard()
    {
        played = true;
    }

    public void SetAsOverlayCard()
    {
        isOverlayCard = true;
    }

    public void SetHandPosition(Vector3 pos)
    {
        handPosition = pos;
    }

    private bool IsCloseToFinalPosition()
    {
        // Only x, y and the y scale are checked, each within 0.1; z is ignored.
        return (Mathf.Abs(transform.position.y - finalPosition.y) < 0.1f)
            && (Mathf.Abs(transform.position.x - finalPosition.x) < 0.1f)
            && (Mathf.Abs(transform.localScale.y - initialScale.y) < 0.1f);
    }

    public void Ir_a_la_mano_despues_de_robar()
    {
        if (_debug) {
            Debug.LogWarning("Vector hand: " + handPosition.ToString());
        }        
        // The Animator is disabled so that the positions Update writes are not overridden by the
        // draw animation.
        gameObject.GetComponent<Animator>().enabled = false;
        MoveToHand();

        // handManager comes from the parent in Start, so this needs Start to have run.
        handManager.DrawOneCard();
    }

    void Update()
    {
        if (isOverlayCard)
        {
            // An overlay card only grows toward the enlarged scale and is never dragged or moved.
            gameObject.transform.localScale = Vector3.Lerp(gameObject.transform.localScale, initialScale + selectedScale, Time.deltaTime * 3 * speed);
            BoxCollider boxCollider = gameObject.GetComponent<BoxCollider>();
            boxCollider.size = new Vector3(0.5f, 1f, 0.33f);
        }
        else
        {
            // While held but not yet dragged, the card rises to handPosition.y +
            // yAddedWhenNotDragging, comes 0.2 toward the camera and grows.
            if (isMouseDown == true && !dragging)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                var p = ray.GetPoint(distance);

                Vector3 tempPosition = handPosition;
                tempPosition.y = Mathf.Lerp(transform.position.y, handPosition.y + yAddedWhenNotDragging, Time.deltaTime * 3 * speed);
                tempPosition.z = Mathf.Lerp(transform.position.z, handPosition.z - zAddedWhenNotDragging, Time.deltaTime * 3 * speed);
                gameObject.transform.localScale = Vector3.Lerp(gameObject.transform.localScale, initialScale + selectedScale, Time.deltaTime * 3 * speed);

                BoxCollider boxCollider = gameObject.GetComponent<BoxCollider>();
                boxCollider.size = new Vector3(0.5f, 1f, 0.33f);

                // Example: with initialSelectionY 2.00, a pointer at y 2.02 is above 2.01 and
                // starts the drag; at y 2.005 the card stays lifted.
                if (p.y > (initialSelectionY + yToDrag))
                {
                    dragging = true;
                }
                else
                {
                    transform.position = tempPosition;
                }
            }

            // Dragging follows the pointer only while the card is unplayed and it is the owner's
            // turn; otherwise control falls to the glide branches.
            if (dragging && !played && gm.IsPlayerTurn(owner))
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                var p = ray.GetPoint(distance);

                // Keeps the dragged card at floatingZ, in front of the other cards, whatever depth
                // the ray point has.
                p.z = floatingZ;

                float lerpedX = Mathf.Lerp(transform.position.x, p.x, Time.deltaTime * 3 * speed);
                float lerpedY = Mathf.Lerp(transform.position.y, p.y, Time.deltaTime * 3 * speed);

               
                gameObject.transform.localScale = Vector3.Lerp(gameObject.transform.localScale, initialScale, Time.deltaTime * 3 * speed);

               


                p.x = lerpedX;
                p.y = lerpedY;

                transform.position = p;

                // Equals compares the components exactly, so this clears finalDrag only on an
                // exact match.
                if (finalPosition.Equals(transform.position))
                {
                    finalDrag = false;
                }
            }
            else if (finalDrag && this.IsCloseToFinalPosition())// Esto de aqui es como para las cartas que la lerpean hasta llegar a su lugar.
            {
                // Once close enough, the card is snapped exactly into place; finalDrag stays true,
                // so the card is re-pinned every frame until something else moves it.
                transform.position = finalPosition;
                gameObject.transform.localScale = initialScale;

                BoxCollider boxCollider = gameObject.GetComponent<BoxCollider>();
                // The collider goes back to its full size, after the 0.5 × 1 × 0.33 size used
                // while the card is held.
                boxCollider.size = new Vector3(1f, 1f, 1f);

                Quaternion rotation = new Quaternion();
                rotation.eulerAngles = new Vector3(0, 0, 0);// Que se le cambie la rotacion.
                transform.rotation = rotation;
            }
            else
            {
                if (!(finalPosition.Equals(transform.position)) && finalDrag)
                {
                    // Aqui es la parte que les hace la animación a las cartas
                    Vector3 p = new Vector3();


                    // All three axes are lerped here, including z, unlike in the drag branch.
                    float lerpedX = Mathf.Lerp(transform.position.x, finalPosition.x, Time.deltaTime * 3 * speed);
                    float lerpedY = Mathf.Lerp(transform.position.y, finalPosition.y, Time.deltaTime * 3 * speed);
                    float lerpedZ = Mathf.Lerp(transform.position.z, finalPosition.z, Time.deltaTime * 3 * speed);

                    p.x = lerpedX;
                    p.y = lerpedY;
                    p.z = lerpedZ;

                    gameObject.transform.localScale = Vector3.Lerp(gameObject.transform.localScale, initialScale, Time.deltaTime * 3 * speed);
                    transform.position = p;

                    // An exact match is rare after a lerp, so arrival is usually handled by the
                    // snap branch above.
                    if (finalPosition.Equals(transform.position))
                    {
                        finalDrag = false;
                    }
                }
            }
        }
    }
}
