/*
 * Holds create, join and close buttons plus the room key text and input as public references.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenRoomModelPanel : MonoBehaviour
{
    public Button btnCreate;//创建房间
    public Text roomKeyTx;//房间号
    public InputField inputRoomKey;
    public Button btnJoin;//加入房间
    public Button btnClose;
}
