/*
 * Holds close and quit buttons and three volume sliders as public references.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetPanel : MonoBehaviour
{
    public Button btnClose;
    public Button btnQuit;
    public Slider bgSlider;//背景音量
    public Slider fbxSlider;//特效音量
    public Slider btnSlider;//按钮音量
}
