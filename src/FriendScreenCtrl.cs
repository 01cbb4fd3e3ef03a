/*
 * Fills a two-player friend screen by copying names and face sprites from the shared header
 * singleton, then tinting each side's division image with the color DivisionManager returns for
 * that side's division number.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendScreenCtrl : MonoBehaviour
{
    public Text userName;
    public Text friendName;
    public Image userFace;
    public Image friendFace;
    public Image userNormalDivisionImage;
    public Image rivalNormalDivisionImage;
    private HeaderInfoManager headerInfo;   

    /// <summary>
    /// Call only after HeaderInfoManager.instance exists and its texts and images are filled, since
    /// every value here is copied from it once, at this call.
    /// </summary>
    public void Init(int userDiv, int friendDiv)
    {
        headerInfo = HeaderInfoManager.instance;
        userName.text = headerInfo.userName.text;
        friendName.text = headerInfo.remoteName.text;
        userFace.sprite = headerInfo.userImage.sprite;
        friendFace.sprite = headerInfo.rivalImage.sprite;

        UserSetupDivision(userDiv);
        RivalSetupDivision(friendDiv);
    }

    private void UserSetupDivision( int division )   // 디비전 칼라 설정
    {
        DivisionManager divisionManager = DivisionManager.instance;
        Color color = divisionManager.GetColor(division);

        userNormalDivisionImage.color = color;
    }

    private void RivalSetupDivision(int division)   // 디비전 칼라 설정
    {
        DivisionManager divisionManager = DivisionManager.instance;
        Color color = divisionManager.GetColor(division);

        rivalNormalDivisionImage.color = color;
    }
}
