/*
 * Holds one buff's type, its remaining value and a display name built from both; changeBuffVal
 * adds to the value and rebuilds the name.
 */
using UnityEngine;

[System.Serializable]
public class BuffAttr
{
    public string buffName;
    public BuffType buffType;
    public int buffVal;
    private bool isPermanent = false;

	public BuffAttr()
	{
	}

    public void setBuff(BuffType buffType, int duration, bool permanent=false){
        this.buffType = buffType;
        buffVal = duration;
        isPermanent = permanent;

        // For a permanent buff only the name shows 99; buffVal keeps the duration passed in, and
        // changeBuffVal leaves both unchanged.
        if(isPermanent) duration = 99;     // for test
        buffName = buffType+" "+duration;
    }

    public void changeBuffVal(int num){
        if(isPermanent) return;

        buffVal += num;
        buffName = buffType+" "+buffVal;
    }


    public BuffAttr Clone(){
        return (BuffAttr)this.MemberwiseClone();
    }
}
