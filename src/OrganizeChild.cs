/*
 * When Organize is called, snaps each direct child's local position to the nearest whole number on
 * every axis and resets its scale to one.
 */
using UnityEngine;

// 設定孩子的座標為整數，規格化。
public class OrganizeChild : MonoBehaviour
{
   public OrganizeChild()
   {
   }

   public void Organize()
   {
      foreach(Transform child in this.transform)
      {
         Vector3 pos = child.localPosition;
         pos.x = Mathf.RoundToInt(pos.x);
         pos.y = Mathf.RoundToInt(pos.y);
         pos.z = Mathf.RoundToInt(pos.z);
         child.localPosition = pos;
         child.localScale = Vector3.one;
      }
   }
}
