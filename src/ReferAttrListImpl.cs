/*
 * Returns a new list holding a slice of strList that starts at index, with the requested count
 * trimmed to what remains.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UniRx;


// 被Attribute修飾之文字
public class ReferAttrListImpl
{
    public List<string> strList = new List<string>();

    public ReferAttrListImpl()
    {      
    }

    /// <summary>
    /// An out-of-range index logs and yields an empty list. With 5 strings, index 3 and count 10,
    /// count clamps to 2 and the result holds items 3 and 4. A negative count clamps to 0.
    /// </summary>
    public List<string> referAttrList(int index, int count)
    {
        List<string> referList = new List<string>();

        if(index < 0 || strList.Count <= index)
        {
            Debug.Log("wrong index:" + index);
            return referList;
        }

        // 調整輸出數。
        count = Mathf.Clamp(count,0, strList.Count - index);
        if(count == 0)
        {
            return referList;
        }

        referList.AddRange(strList.GetRange(index, count));
        return referList;
    }
}
