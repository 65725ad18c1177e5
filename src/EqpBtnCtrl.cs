/*
 * Bare equipment entry: initBtn hides the object and setBtn shows it, while the image and name
 * fields are left for other code to fill.
 */
using DG.Tweening;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EqpBtnCtrl : MonoBehaviour
{
    //Variables===========================================================
    public Image eqpImg;
    public TextMeshProUGUI eqpName;
    //Methods=============================================================
    public void initBtn()
    {
        gameObject.SetActive(false);
    }
    public void setBtn()
    {
        gameObject.SetActive(true);
    }
    //=====================================================================
}
