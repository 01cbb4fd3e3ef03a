/*
 * Handles touch input on one card in a selection list. A quick tap adds the card to the lineup
 * through the scene's albumController. A longer press, or a drag, spawns an enlarged clone that
 * follows the finger. Init must run first to set parent and look up the controller. PointerDown
 * starts a press timer and blocks swiping, Update creates and moves the clone, and PointerUp
 * removes the clone. The card is added only when there was no clone or the clone was released low
 * enough. Hide and Show switch the original card's face and glow while the clone is out.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SelectionCardController : MonoBehaviour
{
    private albumController controller;
    private UnityEngine.Vector2 pointerDownPos;

    public Vector2 dragAdjust;
    public float dragScale;

    private GameObject dragClone;

    private bool dragFlag;

    private bool pointerPressed;

    private float pointerPressedTimer;
    /// <summary>
    /// Seconds a press must last before Update creates the clone; at 60 fps, 0.2 is about twelve
    /// frames.
    /// </summary>
    private float bigCardTimer = 0.2f;

    private CardUI parent;


    public void Init(CardUI _parent)
    {
        parent = _parent;

        // If no object has this name, controller stays null, and AddToLineUp, PointerDown and
        // PointerUp all check for that.
        GameObject aux = GameObject.Find("AlbumController");
        if (aux != null)
        {
            controller = aux.GetComponent<albumController>();
        }
    }

    public void AddToLineUp()
    {
        // Agregar la carta a la lista de cartas en uso

        if (controller != null)
        {
            controller.AddCardLineUp(this.parent);
        }
    }

    public void Hide()
    {
        parent.isActive = false;
        parent.isDetail = true;
        parent.newIcon.SetActive(false);
        parent.ShowCardGlow();
        parent.CaraA.SetActive(false);
    }

    public void Show()
    {
        parent.isActive = true;
        parent.isDetail = false;
        parent.HideCardGlow();
        parent.CaraA.SetActive(true);
    }

    public void CreatePhantomCard()
    {
        // The clone copies this object, is re-initialized from the parent's card data and is moved
        // under the enclosing Canvas; its sizeDelta is copied so its base size matches the
        // original before dragScale applies.
        dragClone = Instantiate(gameObject);
        CardUI script = dragClone.GetComponent<CardUI>();
        script.Init(parent.getCardData(), true, true);
        dragClone.transform.SetParent(GetComponentInParent<Canvas>().transform);
        dragClone.transform.localScale = new Vector3(dragScale, dragScale, dragScale);
        dragClone.GetComponent<RectTransform>().sizeDelta = GetComponent<RectTransform>().sizeDelta;
    }


    public void BeginDrag()
    {
        // Tiene que estar seleccionada para poder moverla

        if (!parent.isSeleccion)
            return;

        // Dragging starts only while the lineup has room; otherwise dragFlag stays false and no
        // clone is made here.
        if (User.instance.lineUpCards.Count < Config.NUM_PLAYERS_IN_LINE_UP )
        {
            dragFlag = true;

            // Si el clone no está creado (en el PointerDown) lo crea

            if (!dragClone)
                CreatePhantomCard();

            Hide();
        }
    }

    public void PointerDown()
    {
        // GetTouch(0) needs an active touch; the position is kept so Update can place the clone
        // where the press began.
        pointerDownPos = Input.GetTouch(0).position;

        pointerPressed = true;
        pointerPressedTimer = 0;
        if (controller != null)
            controller.swipeBlocked = true;
    }

    public void PointerUp()
    {
        // Se dejó de presionar la carta

        pointerPressed = false;

        dragFlag = false;

        if (controller != null)
            controller.swipeBlocked = false;

        // Example: on a 1920-pixel-tall screen the clone must be released at y 960 or lower to add
        // the card; a higher release only discards the clone.
        if (dragClone)
        {
            Show();

            // Salió del recorte (por debajo de la línea media)
            // - eliminar el clon
            // - agregar la carta (si es que hay espacio)

            if (dragClone.transform.position.y <= Screen.height / 2)
            {
                Destroy(dragClone.gameObject);
                dragClone = null;
                AddToLineUp();
            }

            // No salió del recorte
            // - eliminar el clon

            else
            {
                Destroy(dragClone.gameObject);
                dragClone = null;

                Show();
            }
        }
        else
        {
            // With no clone, the press was a quick tap, so the card is added directly.
            AddToLineUp();
        }
    }

    void Update()
    {
        if (parent == null)
            return;

        // The timer runs only while there is no clone, so one clone is made per press; it stays
        // where the press began until BeginDrag sets dragFlag.
        if (pointerPressed && !dragClone)
        {
            pointerPressedTimer += Time.deltaTime;

            if (pointerPressedTimer >= bigCardTimer)
            {
                CreatePhantomCard();
                Hide();
                dragClone.transform.position = pointerDownPos + dragAdjust;
            }
        }

        // Si está arrastrando la carta hay q moverla por la panalla

        if (dragFlag)
        {
            // dragFlag is set only together with an existing clone and is cleared in PointerUp, so
            // dragClone is present here.
            dragClone.transform.position = Input.GetTouch(0).position + dragAdjust;
        }
    }
}
