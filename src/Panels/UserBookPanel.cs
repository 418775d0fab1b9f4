/*
 * Holds the close button of the panel as a public reference.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserBookPanel : MonoBehaviour
{
    public Button btnClose;
}
