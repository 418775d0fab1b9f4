/*
 * Holds the account input and login button as public references.
 */
using UnityEngine;
using UnityEngine.UI;

public class WZQLoginPanel : MonoBehaviour
{
    public InputField inputAccount;//账号
    public Button btnLogin;
}
