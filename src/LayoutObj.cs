/*
 * Lays out every direct child on a grid in local space. A child's index in sibling order gives its
 * row and column, which scale nextRowPos and nextClmPos. The result is then multiplied by coef and
 * shifted by offset. With autoLayout on, the layout reruns whenever the inspector validates the
 * component, and it can also be run from the context menu.
 */
using System.Collections.Generic;
using UnityEngine;

// 佈局所有孩子，用於game Prefab
public class LayoutObj : MonoBehaviour
{
   public bool autoLayout;
   public List<Transform> thisChild = new List<Transform>();

   [Range(1,11)] public int columnNum = 3;
   public Vector3 nextClmPos = new Vector3(1, 0, 0);     // Next child in same row.
   public Vector3 nextRowPos = new Vector3(0, 0, 1);     // First child gap.

   [Range(0.5f,3)] public float coef = 1f;
   public Vector3 offset = new Vector3(0, 0, 0);

   void OnValidate()
   {
      if(this.autoLayout)
      {
         setLayout();
      }
   }

   [ContextMenu("setLayout")]
   public void setLayout()
   {
      // The list is rebuilt on each call so it follows the current children and order.
      thisChild.Clear();

      foreach(Transform child in this.transform)
      {
         thisChild.Add(child.GetComponent<Transform>());
      }

      float clmIndex = 0f;
      float rowIndex = 0f;
      for (int i = 0; i < thisChild.Count; i++)
      {
         // With 3 columns, child 4 gives row 1 and column 1, so pos = (1,0,1)*coef + offset.
         rowIndex = i/columnNum;
         clmIndex = i%columnNum;

         Vector3 pos = nextClmPos*clmIndex + nextRowPos*rowIndex;
         pos *= coef;
         thisChild[i].localPosition = pos + offset;
      }
   }
}
