/*
 * Tracks a current and maximum level for each upgrade type, using arrays supplied through setImpl.
 * It raises a level by one when the type index is in range and the level is below its maximum.
 */
using UnityEngine;

// 碼表與升級操作函數
public class UpgradeImpl
{
    private int maxUgType;      // 可升級類型
    public int[] crntUgLv;      // 現今升等級
    public int[] maxUgLv;  // 最高上限等級

    public UpgradeImpl()
    {
    }

    /// <summary>
    /// The arrays are kept by reference, so upgrades change the caller's crnt array directly.
    /// </summary>
    public void setImpl(int ugNum, int[] crnt, int[] max)
    {
        maxUgType = ugNum;
        crntUgLv = crnt;
        maxUgLv = max;
    }

    public bool doUpgrade(int ugID)
    {
        if(!canUpgrade(ugID)) return false; 
        if(!checkCost(ugID)) return false;

        // 增加等級.
        crntUgLv[ugID] ++;

        return true;
    }

    public bool canUpgrade(int ugID)
    {
        if(ugID < 0 || maxUgType <= ugID)
        {
            Debug.Log("wrong index:" + ugID);
            return false;
        }

        return crntUgLv[ugID] < maxUgLv[ugID];
    }

    public bool checkCost(int ugID)
    {
        return true;
    }
}
