/*
 * Creates and destroys the game's on-screen entities: text popups, effect objects and dragged
 * items, each placed under its own parent transform. Popups take a world position, convert it to
 * the canvas's local space for a Screen Space - Camera canvas, and are set up through
 * PopupTMPCtrl. Effects are chosen by index from fxObjPrefab, placed at a given local position
 * under Fx, started through FxCtrl and kept in fxObjList. Dragged items are tracked in
 * drgItemList, where only the first entry is moved and all of them are destroyed together.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

//エンティティの生成と削除を行う
public class EntityMgr : SingletonMonoBehaviour<EntityMgr>
{
    [Header("Parents")]
    public RectTransform canvas;
    public Transform Popups;
    public Transform Fx;
    [Header("Prefabs")]
    public GameObject popupTMPPrefab;
    public GameObject drgItemPrefab;
    public List<GameObject> fxObjPrefab = new List<GameObject>();
    [Header("Entities")]
    public List<GameObject> fxObjList = new List<GameObject>();
    public List<GameObject> drgItemList = new List<GameObject>();

    /// <summary>
    /// pos is a world position that is converted to canvas-local coordinates before the popup is
    /// created, and delay and size are passed unchanged to PopupTMPCtrl.setPopup.
    /// </summary>
    public void createPopupTMP(string str, Vector3 pos, float delay = 0f, float size = 0f)
    {
        pos = getUguiPosOnTargetWhenCamera(pos, Vector3.zero);
        GameObject popupObj = tInstantiatePrefab("popup", popupTMPPrefab, Popups, pos);
        popupObj.GetComponent<PopupTMPCtrl>().setPopup(str, delay, size);
    }

    /// <summary>
    /// Works like createPopupTMP but starts the jump animation and takes no size.
    /// </summary>
    public void createPopupTMPjump(string str, Vector3 pos, float delay = 0f)
    {
        pos = getUguiPosOnTargetWhenCamera(pos, Vector3.zero);
        GameObject popupObj = tInstantiatePrefab("popup", popupTMPPrefab, Popups, pos);
        popupObj.GetComponent<PopupTMPCtrl>().setPopupJump(str, delay);
    }

    /// <summary>
    /// Unlike the popups, pos is used directly as the local position under Fx with no conversion,
    /// and the object is named "fx" plus the index, for example "fx2".
    /// </summary>
    public void createFxObj(int index, Vector3 pos, bool reverse = false, float loop = 0f)
    {
        // With three prefabs, only indexes 0 to 2 pass, so index 3 or -1 is logged and nothing is
        // created.
        if (index < 0 || fxObjPrefab.Count <= index)
        {
            Debug.Log("wrong index:" + index);
            return;
        }
        GameObject fxObj = tInstantiatePrefab("fx" + index, fxObjPrefab[index], Fx, pos);
        fxObj.GetComponent<FxCtrl>().playFx(reverse, loop);
        fxObjList.Add(fxObj);
    }

    /// <summary>
    /// Only the first tracked item follows, and an empty list makes this do nothing; pos is applied
    /// as a world position, not a local one.
    /// </summary>
    public void moveDrgItem(Vector3 pos)
    {
        if (drgItemList.Count == 0)
        {
            return;
        }
        drgItemList[0].transform.position = pos;
    }

    /// <summary>
    /// Destroys every tracked drag item and leaves drgItemList empty.
    /// </summary>
    public void destroyDrgItem()
    {
        tDestroyEntityList(drgItemList);
    }

    private GameObject tInstantiatePrefab(string objName, GameObject prefab, Transform parent, Vector3 pos)
    {
        GameObject newObj = Instantiate(prefab);
        newObj.name = objName;
        // worldPositionStays is false, so the new object keeps its prefab-local transform relative
        // to the new parent before localPosition is set.
        newObj.transform.SetParent(parent, false);
        newObj.transform.localPosition = pos;
        return newObj;
    }

    /// <summary>
    /// This overload keeps the prefab's own local position instead of taking one.
    /// </summary>
    private GameObject tInstantiatePrefab(string objName, GameObject prefab, Transform parent)
    {
        GameObject newObj = Instantiate(prefab);
        newObj.name = objName;
        newObj.transform.SetParent(parent, false);
        newObj.transform.localPosition = prefab.transform.localPosition;
        return newObj;
    }

    private void tDestroyEntityList(List<GameObject> objList)
    {
        if (objList.Count > 0)
        {
            foreach (GameObject obj in objList)
            {
                Destroy(obj);
            }
            // The list is cleared after the loop, not inside it, because removing entries during a
            // foreach would throw.
            objList.Clear();
        }
    }

    /// <summary>
    /// Destroys every entry equal to delObj, then removes only its first occurrence from the list.
    /// </summary>
    private void tDestroyObjFromList(List<GameObject> objList, GameObject delObj)
    {
        if (objList.Count > 0)
        {
            foreach (GameObject obj in objList)
            {
                if (delObj == obj)
                {
                    Destroy(obj);
                }
            }
            objList.Remove(delObj);
        }
    }

    //獲得した対象の座標からUGUI座標を算出(対象がScreenSpace - Overlayの場合)
    public Vector3 getUguiPosOnTargetWhenOverlay(Vector3 targetPos, Vector3 offset)
    {
        // Returns raw screen pixel coordinates from Camera.main, not canvas-local ones, and the
        // Vector2 result becomes a Vector3 with z set to 0.
        return RectTransformUtility.WorldToScreenPoint(Camera.main, targetPos + offset);
    }

    //獲得した対象の座標からUGUI座標を算出(対象がScreenSpace - Cameraの場合)
    public Vector3 getUguiPosOnTargetWhenCamera(Vector3 targetPos, Vector3 offset)
    {
        Vector2 uiPos;
        Vector2 vec = RectTransformUtility.WorldToScreenPoint(Camera.main, targetPos + offset);
        // Camera.main is used as the canvas camera, and the result is relative to the canvas
        // pivot.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            canvas, vec, Camera.main,
            out uiPos);
        return uiPos;
    }

}
