using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds only Inspector references; no behaviour of its own.
/// </summary>
public class RankListPanel : MonoBehaviour
{
    public Text rankListTx;//名次 名字 积分 每行一个
    public Button btnClose;
}
