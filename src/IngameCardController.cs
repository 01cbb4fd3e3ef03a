using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityEngine.UI;

public class IngameCardController : MonoBehaviour
{
    protected HandManager handManager;
    protected GameManager gameManager;
    protected bool dragging;
    public bool rotable;
    public float selectionScale = 1.5f;
    public float speed;
    public Vector2 dragAdjust;
    protected Player owner;
    protected CardUI parent;

    //private attributes

    private bool isBlocked;
    private Animator animador;
    private RectTransform handPosition;
    private bool readyToUse;
    private bool goingToHand;

    //public methods

    public void Init(CardUI _parent)
    {
        parent = _parent;
    }

    public void Init(GameManager _gameManager, HandManager _handManager, RectTransform _handPosition)
    {
        animador = GetComponent<Animator>();
        animador.enabled = false;
        handManager = _handManager;
        gameManager = _gameManager;
        SetHandPosition(_handPosition);
    }

    public void SetHandPosition(RectTransform _handPosition)
    {
        handPosition = _handPosition;
    }

    void Update()
    {
        if (rotable)
        {
            float y = Mathf.Abs(transform.eulerAngles.y % 360);
            bool estado = (y < 90 || y > 270);
            parent.CaraA.SetActive(estado);
            parent.CaraB.SetActive(!estado);
        }

        if (goingToHand)
        {
            if (IsCloseToFinalPosition())
            {
                transform.position = handPosition.position;
                transform.rotation = handPosition.rotation;
                transform.localScale = handPosition.localScale;
                goingToHand = false;
                readyToUse = true;
            }
            else
            {
                float step = Time.deltaTime * speed;

                transform.position = Vector3.Lerp(transform.position, handPosition.position, step);

                transform.rotation = Quaternion.Lerp(transform.rotation, handPosition.rotation, step);

                transform.localScale = Vector3.Lerp(transform.localScale, handPosition.localScale, step);
            }
        }
        if (dragging)
        {
            if (Input.touchCount <= 0)
                return;

            Vector2 dragPosition = Input.GetTouch(0).position;

            transform.position = dragPosition + dragAdjust;
            float scale = Mathf.Lerp(transform.localScale.x, selectionScale, Time.deltaTime * speed);
            transform.localScale = new Vector3(scale, scale, scale);

            // Obtengo la celda del tablero bajo el cursor
            // Selecciona la celda del tablero bajo el cursor y resalta esa celda

            PointerEventData pointerData = new PointerEventData(EventSystem.current);
            pointerData.position = dragPosition;
            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(pointerData, results);

            bool selectedAnyCell = false;

            if (results.Count > 0)
            {
                foreach (RaycastResult r in results)
                {
                    Cell c = r.gameObject.GetComponent<Cell>();

                    if (c == null)
                        continue;

                    gameManager.GetBoardManager().SetSelectedCell(c);

                    selectedAnyCell = true;

                    break;
                }
            }

            if (!selectedAnyCell)
                gameManager.GetBoardManager().ClearSelectedCell();
        }
    }
    public void SetOwner(Player _owner)
    {
        owner = _owner;
    }
    public Player GetOwner()
    {
        return owner;
    }

    public void StartEntradaConFlip()
    {
        animador.enabled = true;
        animador.SetTrigger("Robar");
    }
    public void StartEntradaSinFlip()
    {
        OnEnterEnd();
    }
    public void OnEnterEnd()
    {
        animador.enabled = false;
        MoveToHand();
        handManager.DrawCardToHand();
    }
    public void MoveToHand()
    {
        goingToHand = true;
        readyToUse = false;
    }

    protected bool IsCloseToFinalPosition()
    {
        float value = Mathf.Abs((transform.position - handPosition.position).sqrMagnitude);
        if (value < 0.1f)
        {
            return true;
        }
        return false;
    }

    public void BeginDrag()
    {
        if (readyToUse)
            SelectCard();
    }
    public void PointerDown()
    {
    }
    public void PointerUp()
    {
        UnselectCard();
    }
    public virtual void SelectCard()
    {
        if (isBlocked)
            return;

        // (!) Aquí se hace el primer paso en caso de tutorial de drag-and-drop

        if (gameManager.IsTutorial())
            DoOnSelectTutorialSteps();

        // Realizar cambios en variables internas

        dragging = true;
        transform.SetAsLastSibling();

        gameManager.PlayCardMovementSound();

        HandManager.isDraggingCard = true;
    }

    private void DoOnSelectTutorialSteps()
    {
        TutorialSequenceManager.TutorialSequences sequence = gameManager.GetTutorialSequence();

        // DRAG DROP SEQUENCE
        // Esconder la flechita del primer paso
        if (sequence == TutorialSequenceManager.TutorialSequences.DRAG_DROP)
        {
            FindObjectOfType<DragDropSequence>().DisableHandSprite();
        }
    }

    public virtual void UnselectCard()
    {
        if (isBlocked)
            return;

        dragging = false;

        if (!CanPlayCard() || !gameManager.GetBoardManager().PlayCard(parent))
        {
            MoveToHand();
        }
        else if (gameManager.IsTutorial())
            DoOnUnselectTutorialSteps();

        gameManager.GetBoardManager().ClearSelectedCell();

        HandManager.isDraggingCard = false;
    }

    // SI VIENE ESTA LLAMADA ES PORQUE LA CARTA FUE SOLTADA SOBRE EL TABLERO

    private void DoOnUnselectTutorialSteps()
    {
        TutorialSequenceManager.TutorialSequences sequence = gameManager.GetTutorialSequence();

        // DRAG DROP SEQUENCE
        if (sequence == TutorialSequenceManager.TutorialSequences.DRAG_DROP)
        {
            FindObjectOfType<DragDropSequence>().FinishedPlayingCard();
        }

        // FLIP SEQUENCE
        if (sequence == TutorialSequenceManager.TutorialSequences.FLIP)
        {
            FindObjectOfType<FlipSequence>().FinishedPlayingCard();
        }
    }

    // En el tutorial hay que evaluar celdas específicas y cartas específicas

    private bool CanPlayCard()
    {
        // Por alguna razón que desconozco,
        // cuando la tutorial termina, las cartas
        // siguen vivas hasta el cambio de escena.
        // Esto lo soluciona.
        if (gameManager == null)
            return false;

        // Sólo a partir de este punto el if tiene sentido.
        // Si no es tutorial, lo dejo seguir de largo

        if (gameManager.IsTutorial() == false)
            return true;

        Cell c = gameManager.GetBoardManager().GetSelectedCell();

        if (c == null)
            return false;

        // Durante el tuto de la acción "arriba" se bloquea el resto de las celdas

        if (gameManager.GetTutorialSequence() == TutorialSequenceManager.TutorialSequences.DRAG_DROP)
            return c.row == 1 && c.column == 1;

        // Durante el tuto de la acción "flip" se bloquean el resto de celdas

        if (gameManager.GetTutorialSequence() == TutorialSequenceManager.TutorialSequences.FLIP)
            return c.row == 0 && c.column == 2;

        // De no ser ninguno de los casos anteriores, el jugador puede usar cualquier celda
        // sin restricciones

        return true;
    }

    public void SetCardBlocked(bool _isBlocked)
    {
        isBlocked = _isBlocked;
    }
}
