/*
 * References for the home screen: its menu buttons, the object shown while matching, six piece
 * objects and a text field, all public fields for Unity to assign.
 */
using UnityEngine;
using UnityEngine.UI;

public class WZQHomePanel : MonoBehaviour
{
    public Button btnRank;//排位
    public Button btnTW;
    public Button btnUser;
    public Button btnShop;
    public Button btnPHB;//排行榜
    public Button btnMathcingClose;
    public Button btnKaiFangRank;//开房
    public Button btnSet;
    public Button btnUserBook;
    public Button btn1;
    public Button btn2;

    public GameObject matchObj;//匹配中
    public GameObject qizi_1;
    public GameObject qizi_2;
    public GameObject qizi_3;
    public GameObject qizi_4;
    public GameObject qizi_5;
    public GameObject qizi_6;

    public Text qQunTx;
}
