/*
 * A tutorial hand card that the player can lift, drag over the board and play, with every movement
 * eased frame by frame in Update. Init sets the owner and card data and applies the textures.
 * Start finds the board, game manager and hand manager and records the base scale. SelectCard and
 * UnselectCard are a press and release pair called from outside. On release, the card is played
 * only during the owner's turn and on the cell the current tutorial step requires; otherwise it
 * returns to handPosition. Update runs one of three modes: the scripted tutorial move, the
 * enlarged overlay card, or normal hover, drag and settling toward finalPosition.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialCard : MonoBehaviour
{
    /// <summary>
    /// Multiplies every lerp rate. For example, 3 * speed * deltaTime = 9 * deltaTime per frame.
    /// </summary>
    float speed = 3;

    public bool _debug;
    public bool dragging;
    private bool finalDrag;
    private float distance;
    private Vector3 lastPosition;
    private Vector3 finalPosition;
    /// <summary>
    /// Fixed z given to the card while it follows the pointer.
    /// </summary>
    public float floatingZ = -1;
    public TutorialBoardManager board;
    private Vector3 handPosition;
    private bool played;
    private CardData data;
    public TextMesh nameText;
    public TextMesh topText;
    public TextMesh bottomText;
    public TextMesh leftText;
    public TextMesh rightText;
    public TextMesh teamText;
    public TextMesh positionText;
    private TutorialGameManager gm;
    public TutorialPlayer owner;
    private bool isMouseDown;
    private Vector3 initialScale;
    private Vector3 selectedScale;
    private float initialSelectionY;
    private bool isOverlayCard;
    /// <summary>
    /// The pointer's world y must rise this much above initialSelectionY before a held card stops
    /// hovering and starts dragging.
    /// </summary>
    private float yToDrag = 0.1f;
    /// <summary>
    /// Overwritten in Start with three times the collider height.
    /// </summary>
    private float yAddedWhenNotDragging = 2f;
    private float zAddedWhenNotDragging = .2f;

    public GameObject Card3D;

    private Vector3 tutorialRotation;
    private Vector3 tutorialPosition;

    /// <summary>
    /// While true, Update runs only the scripted move toward tutorialPosition.
    /// </summary>
    private bool tutorialAnimation;

    public bool isBlocked;

    public TutorialHandManager _HM;

    public GameObject Glow_Card;
    public GameObject Glow_Number;


    public FaceLoader arrayCaras;
    public GameObject arrayRarezas;
    // Use this for initialization
    void Start()
    {
        board = FindObjectOfType<TutorialBoardManager>();
        gm = FindObjectOfType<TutorialGameManager>();
        _HM = GetComponentInParent<TutorialHandManager>();
        // The labels are written only here, so Init must run before Start, or DoStart must be
        // called after Init, for the texts to show.
        if (data != null)
        {
            UpdateInterfaceData();
        }
        // For example, a collider height of 1 lifts a hovered card 3 units above its hand
        // position.
        yAddedWhenNotDragging = gameObject.GetComponent<BoxCollider>().size.y * 3;
        initialScale = transform.localScale;
        // Added to initialScale when the card is hovered or shown as the overlay card. Its zero z
        // keeps the depth scale unchanged. For example, (1,1,1) grows toward (2,2.219,1).
        selectedScale = new Vector3(1, 1.219f, 0);

        tutorialAnimation = false;

        arrayCaras = FindObjectOfType<FaceLoader>();
        // Init reads RarityDontDestroy from this object found by name. If no object named Rarity
        // exists, Init fails.
        arrayRarezas = GameObject.Find("Rarity");
    }

    /// <summary>
    /// Re-running Start also re-reads initialScale from the current scale. Calling this while the
    /// card is enlarged therefore makes the enlarged size the new base.
    /// </summary>
    public void DoStart()
    {
        Start();
    }

    /// <summary>
    /// A null face falls back to face 0. arrayRarezas is not looked up here, unlike arrayCaras, so
    /// it must already be set. The rarity index is 1-based, as in the reward card.
    /// </summary>
    public void Init(TutorialPlayer ownerPlayer, CardData cd)
    {
        owner = ownerPlayer;
        data = cd;

        if (arrayCaras == null)
        {
            arrayCaras = FindObjectOfType<FaceLoader>();
        }

        Texture2D face = arrayCaras.GetPlayerfaceTexture(cd.Id);
        if (face == null)
        {
            Debug.Log("Texture is null " + cd.Id);
            face = arrayCaras.GetPlayerfaceTexture(0);
        }
        Card3D.GetComponent<ControlDeTextura>().CambiarFoto(face);
        Texture2D rarityTexture = arrayRarezas.GetComponent<RarityDontDestroy>().rarezas[cd.Rarity-1];
        if (rarityTexture == null)
        {
            Debug.Log("Rarity Texture is null " + cd.Rarity);
        }
        Card3D.GetComponent<ControlDeTextura>().CambiarRareza(rarityTexture);
    }

    /// <summary>
    /// Keeps the current owner and performs no lookup or face fallback, so arrayCaras and
    /// arrayRarezas must already be set.
    /// </summary>
    public void Init(CardData cd)
    {
        data = cd;

        Texture2D face = arrayCaras.GetPlayerfaceTexture(cd.Id);
        if (face == null)
        {
            Debug.Log("Texture is null " + cd.Id);
        }
        Card3D.GetComponent<ControlDeTextura>().CambiarFoto(face);
        Texture2D rarityTexture =  arrayRarezas.GetComponent<RarityDontDestroy>().rarezas[cd.Rarity-1];
        Card3D.GetComponent<ControlDeTextura>().CambiarRareza(rarityTexture);
    }
    private void UpdateInterfaceData()
    {
        // 10 is shown as "A" on each side. Positions 1 to 4 map to GK, DF, MD and FW, and other
        // positions leave the text unchanged.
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
        }
    }

    private void OnMouseDown()
    {
    }
    /// <summary>
    /// Does nothing while isBlocked. In the flip sequence the flip hint is hidden. Otherwise the
    /// drag-drop hint is hidden.
    /// </summary>
    public void SelectCard()
    {
        if (!isBlocked)
        {
            if (gm.isDragDropSequence && !gm.isFlipSequence)
            {
                DragDropSequence ddSeq = FindObjectOfType<DragDropSequence>();
                ddSeq.DisableHandSprite();
            }

            if (gm.isFlipSequence)
            {
                FlipSequence fSeq = FindObjectOfType<FlipSequence>();
                fSeq.DisableHandSprite();
            }
            gm.PlayCardMovementSound();

            // Stores the camera distance so the pointer can later be projected to the card's
            // depth.
            distance = Vector3.Distance(transform.position, Camera.main.transform.position);
            // 0 marks the reference as unset. UnselectCard resets it, so only the first press
            // after a release records the pointer's y.
            if (initialSelectionY == 0)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                Vector3 p = ray.GetPoint(distance);
                initialSelectionY = p.y;
            }
            isMouseDown = true;
            finalDrag = false;
        }
    }

    public void UnselectCard()
    {
        initialSelectionY = 0;
        // Both the owner's turn and the cell required by the tutorial step are needed. Otherwise
        // the card is sent back to its hand position.
        if (gm.IsPlayerTurn(owner) && isCanPlayCardTutorial())
        {
            isMouseDown = false;
            dragging = false;
            PlayCard();
            if (gm.isDragDropSequence && !gm.isFlipSequence)
            {
                DragDropSequence ddSeq = FindObjectOfType<DragDropSequence>();
                ddSeq.FinishedPlayingCard();
            }

            if (gm.isFlipSequence)
            {
                FlipSequence fSeq = FindObjectOfType<FlipSequence>();
                fSeq.FinishedPlayingCard();
            }
        }
        else
        {
            MoveToHand();

            isMouseDown = false;
            dragging = false;
        }
    }


    /// <summary>
    /// Outside the drag-drop sequence, any cell is allowed. In drag-drop, only cell (1,1) is
    /// allowed, and in the flip sequence (0,2) is also accepted. With no selected cell, both
    /// tutorial cases return false.
    /// </summary>
    public bool isCanPlayCardTutorial()
    {
        if (!gm.isDragDropSequence || (gm.isDragDropSequence && board.selectedCell != null && board.selectedCell.i == 1 && board.selectedCell.j == 1) ||
            (gm.isFlipSequence && board.selectedCell != null && board.selectedCell.i == 0 && board.selectedCell.j == 2))
        {
            return true;
        }
        
        return false;
    }

    private void OnMouseUp()
    {
    }
    /// <summary>
    /// Skipped once the card is marked played. The played flag is set only through
    /// ChangeToPlayedCard, not here.
    /// </summary>
    public void PlayCard(TutorialCell c = null)
    {
        if (!played)
        {
            dragging = false;
            board.PlayCard(this, c);
        }
    }

    /// <summary>
    /// Update eases the card toward pos while finalDrag is set.
    /// </summary>
    public void MoveTo(Vector3 pos)
    {
        finalDrag = true;
        finalPosition = pos;
    }

    /// <summary>
    /// Switches Update into the scripted mode. finalDrag is cleared so no normal settling competes
    /// with it.
    /// </summary>
    public void MoveToTutorial()
    {
        tutorialAnimation = true;
        Debug.Log("Tuto pos: " + tutorialPosition);
        Debug.Log("Tuto rot: " + tutorialRotation);
        finalPosition = tutorialPosition;
        finalDrag = false;
    }

    public void MoveToHand()
    {
        MoveTo(handPosition);
    }

    /// <summary>
    /// Only tints the material. Reading renderer.material gives this renderer its own material
    /// copy, so other cards keep their color.
    /// </summary>
    public void Flip(int player, Color color)
    {
        MeshRenderer r = GetComponent<MeshRenderer>();
        r.material.color = color;
    }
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

    public void SetTutorialPosition(Vector3 pos)
    {
        tutorialPosition = pos;
    }

    public void SetTutorialRotation(Vector3 pos)
    {
        tutorialRotation = pos;
    }

    /// <summary>
    /// Scale y and y are compared, with a tolerance of 0.1, and x too against finalPosition. For
    /// example, y 2.05 against a target of 2.0 counts as close. In tutorial mode, a failed local
    /// check still falls through to the finalPosition check.
    /// </summary>
    private bool IsCloseToFinalPosition()
    {
        if (tutorialAnimation)
        {
            if (Mathf.Abs(transform.localPosition.y - tutorialPosition.y) < .1f)
            {
                if (Mathf.Abs(transform.localScale.y - initialScale.y) < .1f)
                {
                    return true;
                }
            }
        }
        if (Mathf.Abs(transform.position.y - finalPosition.y) < .1f && Mathf.Abs(transform.position.x - finalPosition.x) < .1f)
        {
            if (Mathf.Abs(transform.localScale.y - initialScale.y) < .1f)
            {
                return true;
            }
        }
        return false;
    }

    public void Ir_a_la_mano_despues_de_robar()
    {
        if (_debug)
        {
            Debug.LogWarning("Vector hand: " + handPosition.ToString());
        }
        // The Animator is turned off so it no longer writes the transform while Update moves the
        // card to the hand.
        gameObject.GetComponent<Animator>().enabled = false;
        MoveToHand();
        _HM.DrawOneCard();
    }
    // Update is called once per frame
    void Update()
    {
        if (tutorialAnimation)
        {
            if (!IsCloseToFinalPosition())
            {
                Vector3 position = new Vector3();
                // The rate here is 1.5 * speed * deltaTime, about 4.5 * 0.016 = 0.072 of the
                // remaining distance per frame at 60 fps.
                float x = Mathf.Lerp(transform.localPosition.x, tutorialPosition.x, Time.deltaTime * 1.5f * speed);
                float y = Mathf.Lerp(transform.localPosition.y, tutorialPosition.y, Time.deltaTime * 1.5f * speed);
                float z = Mathf.Lerp(transform.localPosition.z, tutorialPosition.z, Time.deltaTime * 1.5f * speed);
                position.x = x;
                position.y = y;
                position.z = z;

                Vector3 rotation = new Vector3();
                float zR = Mathf.Lerp(transform.rotation.z, tutorialRotation.z, Time.deltaTime * 1.5f * speed);
                rotation.z = zR;
                rotation.x = tutorialRotation.x;
                rotation.y = tutorialRotation.y;
                transform.localPosition = position;
                Quaternion r = new Quaternion();
                // The rotation is set straight to tutorialRotation each frame, not eased.
                r.eulerAngles =  tutorialRotation;
                transform.rotation = r;
            }
            else
            {
                // Once close, the position snaps exactly and the mode ends.
                transform.localPosition = tutorialPosition;
                tutorialAnimation = false;
            }
        }
        else if (isOverlayCard)
        {
            // The overlay card grows toward the enlarged scale with a smaller collider and stays
            // that way in this mode.
            gameObject.transform.localScale = Vector3.Lerp(gameObject.transform.localScale, initialScale + selectedScale, Time.deltaTime * 3 * speed);
            BoxCollider c = gameObject.GetComponent<BoxCollider>();
            c.size = new Vector3(0.5f, 1, 0.33f);
        }
        else
        {
            // While held but not yet dragging, the card rises by yAddedWhenNotDragging and comes
            // forward by zAddedWhenNotDragging over its hand slot, keeping handPosition.x, and
            // enlarges.
            if (isMouseDown && !dragging)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                Vector3 p = ray.GetPoint(distance);
                Vector3 vectorPosition = handPosition;
                vectorPosition.y = Mathf.Lerp(transform.position.y, handPosition.y + yAddedWhenNotDragging, Time.deltaTime * 3 * speed);
                vectorPosition.z = Mathf.Lerp(transform.position.z, handPosition.z - zAddedWhenNotDragging, Time.deltaTime * 3 * speed);
                gameObject.transform.localScale = Vector3.Lerp(gameObject.transform.localScale, initialScale + selectedScale, Time.deltaTime * 3 * speed);
                BoxCollider c = gameObject.GetComponent<BoxCollider>();
                c.size = new Vector3(0.5f, 1, 0.33f);
                // Crossing the threshold starts a drag. On that frame the hover position is not
                // applied.
                if (p.y > initialSelectionY + yToDrag)
                {
                    dragging = true;
                }
                else
                {
                    transform.position = vectorPosition;
                }
            }

            // A drag moves the card only while it is unplayed and it is the owner's turn. x and y
            // ease toward the pointer, z is pinned to floatingZ, and scale returns to base.
            if (dragging && !played && gm.IsPlayerTurn(owner))
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                Vector3 p = ray.GetPoint(distance);
                p.z = floatingZ;
                float x = Mathf.Lerp(transform.position.x, p.x, Time.deltaTime * 3 * speed);
                float y = Mathf.Lerp(transform.position.y, p.y, Time.deltaTime * 3 * speed);
                gameObject.transform.localScale = Vector3.Lerp(gameObject.transform.localScale, initialScale, Time.deltaTime * 3 * speed);
                p.x = x;
                p.y = y;
                transform.position = p;
                if (finalPosition.Equals(transform.position))
                {
                    finalDrag = false;
                }
            }
            else
            {
                // Once within tolerance, the card snaps to finalPosition with base scale, a unit
                // collider and zero rotation. This repeats every frame while finalDrag stays set,
                // which keeps the card pinned there.
                if (finalDrag && IsCloseToFinalPosition())
                {
                    transform.position = finalPosition;
                    gameObject.transform.localScale = initialScale;
                    BoxCollider c = gameObject.GetComponent<BoxCollider>();
                    c.size = new Vector3(1, 1, 1);
                    Quaternion r = new Quaternion();
                    r.eulerAngles = new Vector3(0, 0, 0);
                    transform.rotation = r;
                }
                else
                {
                    // Until close, all three axes and the scale ease toward the target.
                    if (!finalPosition.Equals(transform.position) && finalDrag)
                    {
                        Vector3 position = new Vector3();
                        float x = Mathf.Lerp(transform.position.x, finalPosition.x, Time.deltaTime * 3 * speed);
                        float y = Mathf.Lerp(transform.position.y, finalPosition.y, Time.deltaTime * 3 * speed);
                        float z = Mathf.Lerp(transform.position.z, finalPosition.z, Time.deltaTime * 3 * speed);
                        position.x = x;
                        position.y = y;
                        position.z = z;
                        gameObject.transform.localScale = Vector3.Lerp(gameObject.transform.localScale, initialScale, Time.deltaTime * 3 * speed);
                        transform.position = position;
                        if (finalPosition.Equals(transform.position))
                        {
                            finalDrag = false;
                        }
                    }
                }
            }
        }
    }
}
