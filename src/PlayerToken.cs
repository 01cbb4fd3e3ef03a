/*
 * Represents a card placed on the board as a 3D token. It textures itself from the card data,
 * slides to its cell, and plays flip, side-highlight and rarity-glow effects through coroutines.
 * Init must run before the token arrives, because arrival calls ShowBonus, which later swaps the
 * displayed values for bonus-adjusted ones. The attack getters return each side value plus the
 * bonus, clamped to the match config range. A touch preview of the full card can be shown on the
 * overlay canvas and removed again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PlayerToken : MonoBehaviour 
{
    protected CardData data;
    public MeshRenderer topAttackRenderer;
    public MeshRenderer leftAttackRenderer;
    public MeshRenderer bottomAttackRenderer;
    public MeshRenderer rightAttackRenderer;
    public MeshRenderer enemyTopAttackRenderer;
    public MeshRenderer enemyLeftAttackRenderer;
    public MeshRenderer enemyBottomAttackRenderer;
    public MeshRenderer enemyRightAttackRenderer;

    /// <summary>
    /// finalDrag stays true while a MoveTo slide is running, and Update advances it each frame.
    /// </summary>
    protected bool finalDrag;
    protected Vector3 finalPosition;

    public float speed;

    public Player owner;
    protected Animator anim;

    public GameObject playerGlow;
    public GameObject enemyGlow;
    public GameObject protectedGlow;
    public GameObject rarityGlow;
    public bool isProtected;
    public GameObject childObj;
    protected Vector3 initialPos;

    /// <summary>
    /// Slide state set by MoveTo. acceleration is added to speed every second, so it is in units
    /// per second squared.
    /// </summary>
    protected float startTime;
    protected float journeyLength;
    protected float acceleration = 90f;


    /// <summary>
    /// showingCard stops a second preview from being created before HideCard destroys the first.
    /// </summary>
    protected bool showingCard;
    protected CardUI cardOverlay;
    public CardUI cardPrefab;
    public Vector2 cardPreviewAdjust;
    public float cardPreviewScale;

    public TextMesh[] bonusTexts;
    public GameObject bonusTag;
    private int bonus;
    public TokenTextureController _TextureGenerator;

    void Start()
    {
        anim = GetComponentInChildren<Animator>();
    }

    /// <summary>
    /// Caches the data, owner and bonus and writes the bonus label to every bonus text: 2 shows
    /// "+2", -1 shows "-1" and 0 shows "0". The Animator is also fetched here, so it is set even if
    /// Init runs before Start.
    /// </summary>
    public void Init(CardData d, Texture2D t, Player _owner, int _bonus)
    {
        _TextureGenerator.asignaTextura(d.Id, d.Top, d.Bottom, d.Left, d.Right, d.Rarity, d.Shiny);
        data = d;
        owner = _owner;
        bonus = _bonus;

        var bonusText = (bonus > 0 ? "+" : string.Empty) + bonus;
        foreach(var text in bonusTexts)
        {
            text.text = bonusText;
        }

        anim = GetComponentInChildren<Animator>();
    }

    /// <summary>
    /// A zero bonus shows no tag and keeps the base values. Otherwise the values change 0.6 s after
    /// the tag appears.
    /// </summary>
    public void ShowBonus()
    {       
        if (bonus != 0)
        {   
            bonusTag.SetActive(true);
            Invoke("SwapValuesWithBonus", 0.6f);
        }
    }

    /// <summary>
    /// The displayed values are clamped to 0..11, so Top 10 with a +3 bonus shows 11. These limits
    /// are fixed here and are separate from the config limits the attack getters use.
    /// </summary>
    private void SwapValuesWithBonus()
    {
        var minValue = 0;
        var maxValue = 11;

        _TextureGenerator.SetValues(Mathf.Clamp(data.Top + bonus , minValue, maxValue),
                                            Mathf.Clamp(data.Bottom + bonus , minValue, maxValue),
                                            Mathf.Clamp(data.Left + bonus , minValue, maxValue),
                                            Mathf.Clamp(data.Right + bonus , minValue, maxValue));
    }

    /// <summary>
    /// Starts an accelerating slide from the current position. speed resets so each move starts
    /// from rest.
    /// </summary>
    public void MoveTo(Vector3 pos)
    {
        finalDrag = true;
        finalPosition = pos;
        initialPos = transform.position;
        startTime = Time.time;
        journeyLength = Vector3.Distance(initialPos, pos);
        speed = 0f;
    }

    void Update()
    {
        if (finalDrag)
        {
            // Distance is elapsed time times the current, growing speed. After 0.5 s at 60 fps,
            // speed is about 45 and the distance is about 22.5 units. A target within tolerance
            // skips this branch, so a zero journeyLength is never divided by.
            if (!IsCloseToFinalPosition())
            {
                speed += acceleration * Time.deltaTime;

                var distanceCovered = (Time.time - startTime) * speed;
                var fractionOfJourney = distanceCovered / journeyLength;

                transform.position = Vector3.Lerp(initialPos, finalPosition, fractionOfJourney);
            }
            else
            {
                // Within 0.1 on every axis, the token snaps exactly onto the target, stops and
                // shows its bonus.
                finalDrag = false;
                transform.position = finalPosition;
                ShowBonus();
            }
        }
    }

    /// <summary>
    /// Each axis is checked separately, so the tolerance is a box 0.2 units wide rather than a
    /// sphere.
    /// </summary>
    private bool IsCloseToFinalPosition()
    {
        if (Mathf.Abs(transform.position.y - finalPosition.y) < 0.1f)
        {
            if (Mathf.Abs(transform.position.x - finalPosition.x) < 0.1f)
            {
                if (Mathf.Abs(transform.position.z - finalPosition.z) < 0.1f)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// enemy true fires FlipToEnemy and lights playerGlow; false fires FlipToPlayer and lights
    /// enemyGlow.
    /// </summary>
    public void Flip(bool enemy)
    {
        if (enemy)
        {
            StartCoroutine(FlipRoutine("FlipToEnemy"));
        }
        else
        {
            StartCoroutine(FlipRoutine("FlipToPlayer"));
        }

    }

    /// <summary>
    /// Waits 1 s, fires the trigger, turns the glow on 0.3 s later and off after 2 s more. anim
    /// must already be set by then.
    /// </summary>
    IEnumerator FlipRoutine(string trigger)
    {
        yield return new WaitForSeconds(1);

        anim.SetTrigger(trigger);

        yield return new WaitForSeconds(0.3f);

        if (trigger == "FlipToEnemy")
            playerGlow.SetActive(true);
        else
            enemyGlow.SetActive(true);

        yield return new WaitForSeconds(2);

        if (trigger == "FlipToEnemy")
            playerGlow.SetActive(false);
        else
            enemyGlow.SetActive(false);
    }

    /// <summary>
    /// side must be exactly "top", "left", "bottom" or "right"; any other value shows nothing.
    /// </summary>
    public void Highlight(string side, bool enemyFace)
    {
        StartCoroutine(HighlightRoutine(side, enemyFace));
    }

    /// <summary>
    /// Only rarity 4 cards glow, for 2 s after a 0.35 s delay.
    /// </summary>
    public void ExpansiveWave()
    {
        if (data.Rarity == 4)
        {
            StartCoroutine(ExpansiveWaveRoutine());
        }
    }

    IEnumerator ExpansiveWaveRoutine()
    {
        yield return new WaitForSeconds(0.35f);

        rarityGlow.SetActive(true);

        yield return new WaitForSeconds(2);

        rarityGlow.SetActive(false);
    }

    /// <summary>
    /// The renderer for the side is shown 0.5 s after the call and hidden 0.5 s later.
    /// </summary>
    public IEnumerator HighlightRoutine(string side, bool enemyFace)
    {
        yield return new WaitForSeconds(0.5f);
        if (side == "top")
        {
            topAttackRenderer.gameObject.SetActive(true);
        }
        if (side == "left")
        {
            leftAttackRenderer.gameObject.SetActive(true);
        }
        if (side == "bottom")
        {
            bottomAttackRenderer.gameObject.SetActive(true);
        }
        if (side == "right")
        {
            rightAttackRenderer.gameObject.SetActive(true);
        }
        yield return new WaitForSeconds(0.5f);
        if (side == "top")
        {
            topAttackRenderer.gameObject.SetActive(false);
        }
        if (side == "left")
        {
            leftAttackRenderer.gameObject.SetActive(false);
        }
        if (side == "bottom")
        {
            bottomAttackRenderer.gameObject.SetActive(false);
        }
        if (side == "right")
        {
            rightAttackRenderer.gameObject.SetActive(false);
        }
    }

    

    /// <summary>
    /// Side value plus bonus, clamped to the config min and max. With limits 1..10, Top 9 and a
    /// bonus of 2 gives 10.
    /// </summary>
    public int getTopAttack()
    {
        return Mathf.Clamp(data.Top + bonus, Config.specialMatchConfig.valorTokenMin, Config.specialMatchConfig.valorTokenMax);
    }

    public int getBottomAttack()
    {
        return Mathf.Clamp(data.Bottom + bonus, Config.specialMatchConfig.valorTokenMin, Config.specialMatchConfig.valorTokenMax);
    }

    public int getLeftAttack()
    {
        return Mathf.Clamp(data.Left + bonus, Config.specialMatchConfig.valorTokenMin, Config.specialMatchConfig.valorTokenMax);
    }

    public int getRightAttack()
    {
        return Mathf.Clamp(data.Right + bonus, Config.specialMatchConfig.valorTokenMin, Config.specialMatchConfig.valorTokenMax);
    }

    public CardData getData(){
        return data;
    }


    /// <summary>
    /// The glow and the flag are set together so the visuals always match isProtected.
    /// </summary>
    public void SetProtected(bool active = true)
    {
        protectedGlow.SetActive(active);
        isProtected = active;
    }

        /// <summary>
        /// A preview is created only when none is shown and no hand card is being dragged. It is
        /// parented to the overlay canvas keeping its world position, then placed at the first
        /// touch plus cardPreviewAdjust. Input.GetTouch(0) needs an active touch.
        /// </summary>
        public void ShowCard(GameObject parent)
    {
        if (!showingCard && !HandManager.isDraggingCard)
        {
            cardOverlay = Instantiate(cardPrefab);
            cardOverlay.transform.SetParent(GameManager.instance.canvasOverlay,true);
            cardOverlay.transform.localScale = new Vector3(cardPreviewScale, cardPreviewScale, cardPreviewScale);
            cardOverlay.transform.position = Input.GetTouch(0).position + cardPreviewAdjust;
            cardOverlay.Init(owner, data);
            showingCard = true;
        }
    }

    /// <summary>
    /// Does nothing when no preview is shown.
    /// </summary>
    public void HideCard()
    {
        if (showingCard)
        {   
            Destroy(cardOverlay.gameObject);
            cardOverlay = null;
            showingCard = false;
        }
    }


    /// <summary>
    /// During the tutorial's FLIP step the token moves one unit toward negative z; otherwise
    /// nothing changes. A TutorialGameManager must exist in the scene.
    /// </summary>
    public void FlipSequenceGetCloserToCamera(){
        TutorialGameManager tutorialGameManager = FindObjectOfType<TutorialGameManager>();
        if(tutorialGameManager.GetTutorialSequence()==TutorialSequenceManager.TutorialSequences.FLIP){
            Vector3 newPos = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, this.gameObject.transform.position.z);
            newPos.z -= 1;
            this.gameObject.transform.position=newPos;
        }
    }
}
