/*
 * Builds the 3D card shown as a season reward. It reads the card id from the enclosing
 * SeasonRewardCtrl, looks up that card's data, applies the face and rarity textures, and writes
 * the four side values, name, team and position onto the card's text meshes.
 */
using UnityEngine;

public class RewarCard : MonoBehaviour {

    public GameObject Card3D;

    public TextMesh topText;
    public TextMesh bottomText;
    public TextMesh rightText;
    public TextMesh leftText;
    public TextMesh nameText;
    public TextMesh teamText;
    public TextMesh positionText;

    private CardData data;
    private FaceLoader faceLoader;
    private RarityDontDestroy rareManager;
    private void Start()
    {
        // The id comes from a parent component, so this object must sit under a SeasonRewardCtrl,
        // or GetComponentInParent returns null and Start fails.
        Init( GetComponentInParent<SeasonRewardCtrl>().IdCard);
    }
    public void RemoveRewardMessage()
    {
        Destroy(gameObject);
    }
    private void Init(int id)
    {
        data = CardRepository.Instance.GetCardData(id);
        faceLoader = FindObjectOfType<FaceLoader>();
        rareManager = FindObjectOfType<RarityDontDestroy>();
        Card3D.GetComponent<ControlDeTextura>().CambiarFoto(faceLoader.GetPlayerfaceTexture(data.Id));
        // Rarity is 1-based while the array is 0-based. For example, rarity 3 uses rarezas[2], and
        // rarity 0 would index -1.
        Card3D.GetComponent<ControlDeTextura>().CambiarRareza(rareManager.rarezas[data.Rarity-1]);
        UpdateInterfaceData();

    }     

    private void UpdateInterfaceData()
    {
        // A side value of 10 is displayed as "A". Every other value is printed as its number, for
        // example 7 becomes "7".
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
        teamText.text = data.Team.ToString();
        // Positions 1 to 4 become GK, DF, MD and FW. Any other value leaves positionText as it
        // was.
        switch (data.Position)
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
}
