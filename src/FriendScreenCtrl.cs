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
    private HeaderInfoManager HIM;   

    public void Init(int userDiv, int friendDiv)
    {
        HIM = HeaderInfoManager.instance;
        userName.text = HIM.userName.text;
        friendName.text = HIM.remoteName.text;
        userFace.sprite = HIM.userImage.sprite;
        friendFace.sprite = HIM.rivalImage.sprite;

        UserSetupDivision(userDiv);
        RivalSetupDivision(friendDiv);
    }

    private void UserSetupDivision( int division )   // 디비전 칼라 설정
    {
        DivisionManager DM = DivisionManager.instance;
        Color color = DM.GetColor(division);

        userNormalDivisionImage.color = color;
    }

    private void RivalSetupDivision(int division)   // 디비전 칼라 설정
    {
        DivisionManager DM = DivisionManager.instance;
        Color color = DM.GetColor(division);

        rivalNormalDivisionImage.color = color;
    }
}
