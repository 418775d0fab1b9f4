/*
 * Holds one tip text for the loading panel as a public reference.
 */
using UnityEngine;
using UnityEngine.UI;

public class Loading3sPanel : MonoBehaviour
{
    public Text tipTx;
}
