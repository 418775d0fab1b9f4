/*
 * Holds the open and close buttons of a panel as public fields for Unity to assign.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoldBoxPanel : MonoBehaviour
{
    public Button btnOpen;//开宝箱
    public Button btnClose;
}
