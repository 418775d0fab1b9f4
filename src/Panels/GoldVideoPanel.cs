/*
 * Holds a count text and video, open and close buttons as public references.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoldVideoPanel : MonoBehaviour
{
    public Text boxCountTx;//宝箱数量
    public Button btnVideo;//看视频得宝箱
    public Button btnOpenBox;
    public Button btnClose;
}
