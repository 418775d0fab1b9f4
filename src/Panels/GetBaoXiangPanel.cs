/*
 * Holds the open and close buttons of a panel as public fields for Unity to assign.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetBaoXiangPanel : MonoBehaviour
{
    public Button btnOpen;//打开宝箱
    public Button btnClose;
}
