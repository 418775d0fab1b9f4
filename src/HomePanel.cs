/*
 * Holds the start button of the home screen for other code to wire up, and has no behaviour of its
 * own.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomePanel : MonoBehaviour
{
    public Button btnStart;
}
