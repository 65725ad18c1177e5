using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using UniRx;

/// <summary>
/// Rebirth target class; a class whose requirements are not met is shown grey but still clickable.
/// </summary>
public class ClassBtnCtrl : MonoBehaviour, IPointerClickHandler
{
    public TextMeshProUGUI nameTMP;

    [HideInInspector]
    public PlayerMgr.RebirthData thisRebirthData;

    Subject<Unit> onClickSbj = new Subject<Unit>();
    public IObservable<Unit> OnClick => onClickSbj;

    public void initBtn()
    {
        thisRebirthData = null;
        nameTMP.SetText(string.Empty);
        gameObject.SetActive(false);
    }

    public void setBtn(PlayerMgr.RebirthData rd)
    {
        thisRebirthData = rd;
        string className = Google2u.ClassData.Instance.GetRow(rd.classID.ToString())._name[GameMgr.Instance.getLangIndex()];
        nameTMP.SetText(rd.canRebirth ? className : "<#888>" + className);
        gameObject.SetActive(true);
    }

    public void OnPointerClick(PointerEventData ped)
    {
        onClickSbj.OnNext(Unit.Default);
    }
}
