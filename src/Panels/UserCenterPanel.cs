/*
 * References for the user screen: profile texts, the dwImg image, and a rename box with its input
 * and confirm and cancel buttons, all public fields for Unity to assign.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserCenterPanel : MonoBehaviour
{
    public Button btnClose;
    public Button btnChangeName;
    public Button btnChangeYes;
    public Button btnChangeNo;
    public GameObject changObj;//改名框
    public InputField inputName;

    public Text bianHaoTx;//编号
    public Text nameTx;
    public Text goldTx;
    public Text baoXiangTx;//宝箱
    public Text duanWeiTx;//段位
    public Text duanWeiShowTx;
    public Text duanWeiShowScordTx;
    public Image dwImg;//段位图标
}
