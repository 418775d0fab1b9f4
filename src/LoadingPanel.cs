/*
 * Holds the loading screen's slider, number text and background image for other code to fill, and
 * has no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;


public class LoadingPanel : MonoBehaviour
{
    public Slider sliderBar;
    public Text textNumber;
    public Image imgBg;//根据场景类型去 显示背景



}
