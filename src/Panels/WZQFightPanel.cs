/*
 * References for the fight screen: four sub-panel objects, per-player name, score and image slots
 * for the intro and board views, buttons for in-fight actions and their confirm dialogs, a chat
 * box, and the result texts shown at the end.
 */
using UnityEngine;
using UnityEngine.UI;

public class WZQFightPanel : MonoBehaviour
{
    public GameObject uiBgPanel;//等待对手
    public GameObject uiShowPanel;//双方介绍
    public GameObject uiFightPanel;//棋盘
    public GameObject uiWinPanel;//结算

    /// <summary>
    /// The show_A/show_B and fight_1/fight_2 fields form matching slot sets, one set per player.
    /// </summary>
    public Text show_A_NameTx;
    public Text show_A_ScordTx;
    public Image show_aDwImg;
    public Text show_B_NameTx;
    public Text show_B_ScordTx;
    public Image show_bDwImg;

    public Text fight_user_blackTx;
    public Text fight_1_nameTx;
    public Text fight_1_dwTx;
    public Text fight_1_timeTx;
    public Text fight_2_nameTx;
    public Text fight_2_dwTx;
    public Text fight_2_timeTx;
    public Text jingShowTx;//禁手
    public Text gameOverTx;

    public Button btn_Fight_Quit;
    public Button btn_Fight_HuiQi;
    public Button btn_Fight_QiuHe;
    public Button btn_Fight_Set;

    public GameObject heQiPanel;
    public Button btn_heqi_yes;
    public Button btn_heqi_no;
    public GameObject huiQiPanelObj;
    public Button btn_HuiQi_Yes;
    public Button btn_HuiQi_no;

    public GameObject chatObj;
    public Text chatTx;
    public InputField chatField;
    public Button btnSendMsg;

    public Text over_txBiaoYu;
    public Text over_txScord;
    public Text over_txGold;
    public Button btnWinPanelClose;
}
