/*
 * Holds the gained-gold text and a close button as public fields for Unity to assign.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoldShowPanel : MonoBehaviour
{
    public Text goldTx;//获得的金币
    public Button btnClose;
}
