/*
 * Persists game state with ES2 into three rotating slot files and one shared settings file.
 * safeSave writes PlayerMgr and DngnMgr lists and values to the current slot in a coroutine, then
 * advances the slot, so the next save goes elsewhere. loadLatest reads the slot with the newest
 * timestamp and points the next save at the slot after it. Each slot's timestamp is zeroed before
 * a save and set to UtcNow ticks after it, so a save cut short ranks below finished ones. Purchase
 * data, language, volume, review flag and idle start times live in the settings file and are
 * shared by all slots.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

public class SaveMgr : SingletonMonoBehaviour<SaveMgr> {
	private int crntSlot = 0;

	/*** COROUTINE ***/
	private Coroutine cSaveAllData = null;
	private Coroutine cLoadAllData = null;
	private bool nowSaving = false;

	/*** VALUE ***/
	[SerializeField] private bool isReviewed = false;

	/// <summary>
	/// Unix seconds at which each idle timer started, one per IdleType name. A value of 0 means no
	/// start is recorded, which tGetIdleTime reads as no idle time.
	/// </summary>
	[EnumLabel( typeof( IdleType ) )]
	public long[] idleStartTime = new long[Enum.GetNames( typeof( IdleType ) ).Length];
	int[] idleTime = new int[Enum.GetNames( typeof( IdleType ) ).Length];
	/// <summary>
	/// Caps on idle time in seconds, read by getMaxIdleTime by index; index 0 also gets
	/// DngnMgr.extraIdleTime added.
	/// </summary>
	static int[] maxIdleTime = new int[] {
		60 * 60 * 4, /* 4 HOURS */
		60 * 60 * 8, /* 8 HOURS */
		60 * 60 * 4,  /* 4 HOURS */
		60 * 60 * 2, /* 2 HOURS */
		60 * 5, /* 5 MIN */
	};

	/*** TAGS ***/
	string[] saveTags = new string[] { "save00", "save01", "save02" };
	string settingSaveTag = "save04";
	string continueDataTag = "temp01";

	void Start()
	{
		// Loads each stored idle start time, or records the current time for a timer without one,
		// so on a first launch every timer begins at zero elapsed.
		for( int i = 0; i < idleStartTime.Length; i++ )
		{
			idleStartTime[i] = tGetIdleStartTime( i );
		}
	}

	static DateTime UnixEpoch = new DateTime( 1970, 1, 1, 0, 0, 0, 0 );

	public void startAutoSave()
	{
		Observable
		.Interval( TimeSpan.FromSeconds( 10f ) )
		.Subscribe( _ =>
		{
		} );
	}

	/// <summary>
	/// If nowSaving, do nothing.
	/// </summary>
	public bool safeSave()
	{
		// saveAllData sets nowSaving before its first yield, so the flag is already true when
		// StartCoroutine returns and a second call is refused.
		if( nowSaving ) return false;

		cSaveAllData = StartCoroutine( saveAllData( crntSlot ) );
		// saveAllData already holds the slot number, so advancing now points the next save at
		// another slot: 0, 1, 2, then back to 0.
		tChangeSlot();
		return true;
	}

	public void loadLatest()
	{
		int latestIndex = 0;
		long latestTimeStamp = 0;
		long tempTimeStamp = 0;

		// Keeps the largest timestamp, and on ties the lower index wins; if no slot has one, slot
		// 0 is loaded. Example: stamps 5, 9, 0 load slot 1.
		for( int i = 0; i < saveTags.Length; i++ )
		{
			tempTimeStamp = tGetTimeStamp( i );
			if( latestTimeStamp < tempTimeStamp )
			{
				latestTimeStamp = tempTimeStamp;
				latestIndex = i;
			}
		}

		cLoadAllData = StartCoroutine( loadAllData( latestIndex ) );

		// Setting the slot to the loaded one and then advancing makes the next save go to slot 2
		// in that example, leaving the loaded data untouched.
		crntSlot = latestIndex;
		tChangeSlot();
	}

	public int getMaxIdleTime( int index )
	{
		if( index == 0 )
		{
			return ( maxIdleTime[0] + SingletonMonoBehaviour<DngnMgr>.Instance.extraIdleTime );
		}
		else
		{
			return maxIdleTime[index];
		}
	}

	private IEnumerator saveAllData( int slot )
	{
		nowSaving = true;
		float duration = Time.realtimeSinceStartup;

		// Zeroing the timestamp first marks this slot as unfinished, so if the game stops
		// mid-save, loadLatest prefers a finished slot over this one.
		tInitTimeStamp( slot );

		yield return tSaveList( slot, "charList", SingletonMonoBehaviour<PlayerMgr>.Instance.charList );
		yield return tSaveList( slot, "eqpList", SingletonMonoBehaviour<PlayerMgr>.Instance.eqpList );
		yield return tSaveList( slot, "partyList", SingletonMonoBehaviour<PlayerMgr>.Instance.partyList );
		yield return tSaveList( slot, "hireList", SingletonMonoBehaviour<PlayerMgr>.Instance.hireList );

		yield return tSaveList( slot, "dngnList", SingletonMonoBehaviour<DngnMgr>.Instance.dngnList );
		yield return tSaveData( slot, "exceedIdleTime", SingletonMonoBehaviour<DngnMgr>.Instance.exceedIdleTime );
		yield return tSaveData( slot, "extraIdleTime", SingletonMonoBehaviour<DngnMgr>.Instance.extraIdleTime );
		yield return tSaveData( slot, "crntIdleDngnID", SingletonMonoBehaviour<DngnMgr>.Instance.crntIdleDngnID );
		yield return tSaveData( slot, "crntDifficulty", SingletonMonoBehaviour<DngnMgr>.Instance.crntDifficulty );

		yield return tSaveData( slot, "moneyNum", SingletonMonoBehaviour<PlayerMgr>.Instance.moneyNum );
		yield return tSaveData( slot, "maxInvCap", SingletonMonoBehaviour<PlayerMgr>.Instance.maxInvCap );
		yield return tSaveData( slot, "maxCharLv", SingletonMonoBehaviour<PlayerMgr>.Instance.maxCharLv );
		yield return tSaveData( slot, "maxEqpExp", SingletonMonoBehaviour<PlayerMgr>.Instance.maxEqpExp );
		yield return tSaveData( slot, "craftLv", SingletonMonoBehaviour<PlayerMgr>.Instance.craftLv );
		yield return tSaveData( slot, "manaNum", SingletonMonoBehaviour<PlayerMgr>.Instance.manaNum );
		yield return tSaveData( slot, "shardNum", SingletonMonoBehaviour<PlayerMgr>.Instance.shardNum );

		/* For IAP */
		saveIAPdata();

		yield return tSaveArray( slot, "matNum", SingletonMonoBehaviour<PlayerMgr>.Instance.matNum );
		yield return null;

		// Written last, after every value above, so a nonzero stamp means the slot was saved to
		// the end.
		tSaveTimeStamp( slot );
		duration = Time.realtimeSinceStartup - duration;
		nowSaving = false;
	}

	private IEnumerator loadAllData( int slot = 0 )
	{
		float duration = Time.realtimeSinceStartup;

		// Lists are cleared and refilled in place, so objects holding these list references see
		// the loaded contents.
		yield return tLoadList( slot, "charList", SingletonMonoBehaviour<PlayerMgr>.Instance.charList );
		yield return tLoadList( slot, "eqpList", SingletonMonoBehaviour<PlayerMgr>.Instance.eqpList );
		yield return tLoadList( slot, "partyList", SingletonMonoBehaviour<PlayerMgr>.Instance.partyList );
		yield return tLoadList( slot, "hireList", SingletonMonoBehaviour<PlayerMgr>.Instance.hireList );

		yield return tLoadList( slot, "dngnList", SingletonMonoBehaviour<DngnMgr>.Instance.dngnList );
		// Missing keys fall back to the given defaults, so an empty slot starts a new game with
		// 5000 money, 100 inventory capacity and 10 shards.
		tLoadData( slot, "exceedIdleTime", out SingletonMonoBehaviour<DngnMgr>.Instance.exceedIdleTime, 0 );
		tLoadData( slot, "extraIdleTime", out SingletonMonoBehaviour<DngnMgr>.Instance.extraIdleTime, 0 );
		tLoadData( slot, "crntIdleDngnID", out SingletonMonoBehaviour<DngnMgr>.Instance.crntIdleDngnID, 0 );
		tLoadData( slot, "crntDifficulty", out SingletonMonoBehaviour<DngnMgr>.Instance.crntDifficulty, 0 );

		tLoadData( slot, "moneyNum", out SingletonMonoBehaviour<PlayerMgr>.Instance.moneyNum, 5000 );
		tLoadData( slot, "maxInvCap", out SingletonMonoBehaviour<PlayerMgr>.Instance.maxInvCap, 100 );
		tLoadData( slot, "maxCharLv", out SingletonMonoBehaviour<PlayerMgr>.Instance.maxCharLv, 50 );
		tLoadData( slot, "maxEqpExp", out SingletonMonoBehaviour<PlayerMgr>.Instance.maxEqpExp, 5000 );
		tLoadData( slot, "craftLv", out SingletonMonoBehaviour<PlayerMgr>.Instance.craftLv, 0 );
		tLoadData( slot, "manaNum", out SingletonMonoBehaviour<PlayerMgr>.Instance.manaNum, 0 );
		tLoadData( slot, "shardNum", out SingletonMonoBehaviour<PlayerMgr>.Instance.shardNum, 10 );

		/* For IAP */
		loadIAPdata();

		yield return tLoadArray( slot, "matNum", SingletonMonoBehaviour<PlayerMgr>.Instance.matNum );

		duration = Time.realtimeSinceStartup - duration;
		Debug.Log( "<color=blue>SLOT" + slot + " LOADED!!! </color> " + duration.ToString( "0.00000" ) );

		// One frame passes between the last load and isLoaded turning true.
		yield return null;

		/* Start game after complete loading. */
		SingletonMonoBehaviour<GameMgr>.Instance.isLoaded.Value = true;
	}

	public void deleteSaveData( int slot )
	{
		// Slots outside 0 to 2 are logged and ignored; for a valid slot the whole file is deleted.
		if( slot < 0 || saveTags.Length <= slot )
		{
			Debug.Log( "wrong slot:" + slot );
			return;
		}

		Debug.Log( "delete slot:" + slot );

		ES2.Delete( saveTags[slot] );
	}

	/// <summary>
	/// Deleting the settings file also removes idle start times, language, volume, the review flag
	/// and purchase data, since all are stored there.
	/// </summary>
	public void deleteAllSaveData()
	{
		for( int i = 0; i < saveTags.Length; i++ )
		{
			deleteSaveData( i );
		}

		/* Delete Settings in the end. */
		ES2.Delete( settingSaveTag );
	}

	/// <summary>
	/// Save iap related flags to common file.
	/// </summary>
	public void saveIAPdata()
	{
		// Kept in the shared file rather than a slot, so stone counts and purchase state do not
		// roll back when an older slot is loaded.
		tSaveCommonData<int>( settingSaveTag, "freeStone", SingletonMonoBehaviour<PlayerMgr>.Instance.stoneNum[0] );
		tSaveCommonData<int>( settingSaveTag, "paidStone", SingletonMonoBehaviour<PlayerMgr>.Instance.stoneNum[1] );
		tSaveCommonData<bool>( settingSaveTag, "hasPurchased", SingletonMonoBehaviour<IAPMgr>.Instance.hasPurchased );
	}

	/// <summary>
	/// Load iap related flags from common file.
	/// </summary>
	public void loadIAPdata()
	{
		tLoadCommonData<int>( settingSaveTag, "freeStone", out SingletonMonoBehaviour<PlayerMgr>.Instance.stoneNum[0], 0 );
		tLoadCommonData<int>( settingSaveTag, "paidStone", out SingletonMonoBehaviour<PlayerMgr>.Instance.stoneNum[1], 0 );
		tLoadCommonData<bool>( settingSaveTag, "hasPurchased", out SingletonMonoBehaviour<IAPMgr>.Instance.hasPurchased, false );
	}

	/// <summary>
	/// Save current player language setting.
	/// </summary>
	public void saveLangSetting( LangType lType )
	{
		tSaveCommonData<LangType>( settingSaveTag, "crntLang", lType );
	}

	/// <summary>
	/// Load player language setting.
	/// </summary>
	public LangType getLangSetting()
	{
		LangType crntLang;
		// Japanese is used when no language was saved.
		tLoadCommonData<LangType>( settingSaveTag, "crntLang", out crntLang, LangType.ja );

		return crntLang;
	}

	public void saveVolumeSetting()
	{
		tSaveCommonData( settingSaveTag, "bgmVol", SingletonMonoBehaviour<AudioMgr>.Instance.bgmVol );
		tSaveCommonData( settingSaveTag, "sfxVol", SingletonMonoBehaviour<AudioMgr>.Instance.sfxVol );
	}

	public void loadVolumeSetting()
	{
		tLoadCommonData( settingSaveTag, "bgmVol", out SingletonMonoBehaviour<AudioMgr>.Instance.bgmVol, 0.5f );
		tLoadCommonData( settingSaveTag, "sfxVol", out SingletonMonoBehaviour<AudioMgr>.Instance.sfxVol, 0.5f );
	}

	/// <summary>
	/// Save review flag.
	/// </summary>
	public void saveReviewFlag( bool reviewed = true )
	{
		isReviewed = reviewed;
		tSaveCommonData( settingSaveTag, "isReviewed", isReviewed );
	}

	/// <summary>
	/// Get review flag.
	/// </summary>
	public bool getReviewFlag()
	{
		// Re-reads the file on each call and overwrites the serialized field.
		tLoadCommonData( settingSaveTag, "isReviewed", out isReviewed, false );
		return isReviewed;
	}

	/// <summary>
	/// Change Slot safely within rage of 0~2.
	/// </summary>
	private void tChangeSlot()
	{
		// Wraps after the last tag, so slot 2 becomes 0.
		crntSlot++;
		if( crntSlot >= saveTags.Length ) crntSlot = 0;
	}

	private IEnumerator tSaveData<T>( int slot, string tag, T data )
	{
		// ES2 addresses each value as file name plus "?tag=" plus key, so one slot file holds many
		// tagged entries.
		ES2.Save( data, saveTags[slot] + "?tag=" + tag );

		// The single yield lets saveAllData chain its saves across frames with yield return.
		yield return null;
	}

	private bool tLoadData<T>( int slot, string tag, out T data, T defaultValue )
	{
		// Returns whether the key existed; the out value is assigned on both paths.
		if( ES2.Exists( saveTags[slot] + "?tag=" + tag ) )
		{
			// Load
			data = ES2.Load<T>( saveTags[slot] + "?tag=" + tag );
			return true;
		}
		else
		{
			data = defaultValue;
			return false;
		}
	}

	private IEnumerator tSaveRxData<T>( int slot, string tag, ReactiveProperty<T> data )
	{
		ES2.Save( data.Value, saveTags[slot] + "?tag=" + tag );

		yield return null;
	}

	private void tSaveRxDataToAllSlot<T>( string tag, ReactiveProperty<T> data )
	{
		// The same value goes to all three slots, so it survives slot rotation and any later load.
		T tempVal = data.Value;
		for( int i = 0; i < saveTags.Length; i++ )
		{
			ES2.Save( tempVal, saveTags[i] + "?tag=" + tag );
		}
	}

	private IEnumerator tLoadRxData<T>( int slot, string tag, ReactiveProperty<T> data, T defaultValue )
	{
		if( ES2.Exists( saveTags[slot] + "?tag=" + tag ) )
		{
			data.Value = ES2.Load<T>( saveTags[slot] + "?tag=" + tag );
		}
		else
		{
			data.Value = defaultValue;
		}

		yield return null;
	}

	private IEnumerator tSaveList<T>( int slot, string tag, List<T> data )
	{
		ES2.Save( data, saveTags[slot] + "?tag=" + tag );

		yield return null;
	}

	private IEnumerator tLoadList<T>( int slot, string tag, List<T> data )
	{
		data.Clear();

		if( ES2.Exists( saveTags[slot] + "?tag=" + tag ) )
		{
			data.AddRange( ES2.LoadList<T>( saveTags[slot] + "?tag=" + tag ) );
		}

		yield return null;
	}

	private IEnumerator tSaveArray<T>( int slot, string tag, T[] data )
	{
		ES2.Save( data, saveTags[slot] + "?tag=" + tag );

		yield return null;
	}

	private IEnumerator tLoadArray<T>( int slot, string tag, T[] data )
	{
		if( ES2.Exists( saveTags[slot] + "?tag=" + tag ) )
		{
			T[] loadArray = ES2.LoadArray<T>( saveTags[slot] + "?tag=" + tag );

			// Copies into the caller's existing array element by element; the stored array's
			// length sets how many entries change, and the rest keep their values.
			for( int i = 0; i < loadArray.Length; i++ )
			{
				data[i] = loadArray[i];
			}
		}

		yield return null;

	}

	private IEnumerator tSaveDictionary<Tkey, Tval>( int slot, string tag, Dictionary<Tkey, Tval> data )
	{
		ES2.Save( data, saveTags[slot] + "?tag=" + tag );

		yield return null;
	}

	private IEnumerator tLoadDictionary<Tkey, Tval>( int slot, string tag, Dictionary<Tkey, Tval> data )
	{
		if( ES2.Exists( saveTags[slot] + "?tag=" + tag ) )
		{
			Dictionary<Tkey, Tval> loadDict = ES2.LoadDictionary<Tkey, Tval>( saveTags[slot] + "?tag=" + tag );

			// Adds into the caller's dictionary without clearing it first.
			foreach( KeyValuePair<Tkey, Tval> kv in loadDict )
			{
				data.Add( kv.Key, kv.Value );
			}
		}

		yield return null;

	}

	private void tSaveReactiveArray<T>( int slot, string tag, ReactiveProperty<T>[] data )
	{
		// Unwraps each ReactiveProperty's Value into a plain array for ES2 to store.
		T[] saveArray = new T[data.Length];
		for( int i = 0; i < data.Length; i++ )
		{
			saveArray[i] = data[i].Value;
		}

		ES2.Save( saveArray, saveTags[slot] + "?tag=" + tag );
	}

	private bool tLoadReactiveArray<T>( int slot, string tag, ReactiveProperty<T>[] data, T defaultValue )
	{
		if( ES2.Exists( saveTags[slot] + "?tag=" + tag ) )
		{
			T[] loadArray = ES2.LoadArray<T>( saveTags[slot] + "?tag=" + tag );

			// Loops over the target's length; when the key is missing, every element gets the one
			// default.
			for( int i = 0; i < data.Length; i++ )
			{
				data[i].Value = loadArray[i];
			}

			return true;
		}
		else
		{
			Debug.Log( tag + " data not exists." );
			for( int i = 0; i < data.Length; i++ )
			{
				data[i].Value = defaultValue;
			}

			return false;
		}
	}

	/// <summary>
	/// Same as the overload above, except that each element falls back to its own entry in
	/// defaultValue.
	/// </summary>
	private bool tLoadReactiveArray<T>( int slot, string tag, ReactiveProperty<T>[] data, T[] defaultValue )
	{
		if( ES2.Exists( saveTags[slot] + "?tag=" + tag ) )
		{
			T[] loadArray = ES2.LoadArray<T>( saveTags[slot] + "?tag=" + tag );

			for( int i = 0; i < data.Length; i++ )
			{
				data[i].Value = loadArray[i];
			}

			return true;
		}
		else
		{
			Debug.Log( tag + " data not exists." );
			for( int i = 0; i < data.Length; i++ )
			{
				data[i].Value = defaultValue[i];
			}

			return false;
		}
	}

	/// <summary>
	/// Save Time Stamp.
	/// </summary>
	private void tInitTimeStamp( int slot )
	{
		string tag = "timeStamp";

		long timeStamp = 0;
		ES2.Save( timeStamp, saveTags[slot] + "?tag=" + tag );
	}

	/// <summary>
	/// Save Time Stamp.
	/// </summary>
	private void tSaveTimeStamp( int slot )
	{
		string tag = "timeStamp";

		// In ticks rather than seconds, so that of two saves made within one second the later wins.
		ES2.Save( DateTime.UtcNow.Ticks, saveTags[slot] + "?tag=" + tag );
	}

	/// <summary>
	/// Get Time Stamp. In case of failure, returns 0.
	/// </summary>
	public long tGetTimeStamp( int slot )
	{
		// Out-of-range slots and slots never saved both return 0, which loadLatest ranks below any
		// saved slot.
		if( slot < 0 || saveTags.Length <= slot )
		{
			Debug.Log( "wrong slot:" + slot );
			return 0;
		}

		string tag = "timeStamp";

		long timeStamp = 0;
		if( ES2.Exists( saveTags[slot] + "?tag=" + tag ) )
		{
			timeStamp = ES2.Load<long>( saveTags[slot] + "?tag=" + tag );
		}
		else
		{
			return 0;
		}

		return timeStamp;
	}

	private long tGetIdleStartTime( int index )
	{
		string tag = "idleTime" + index;

		long startTime = 0;
		if( ES2.Exists( settingSaveTag + "?tag=" + tag ) )
		{
			tLoadCommonData<long>( settingSaveTag, tag, out startTime, 0 );
		}
		else
		{
			startTime = tSaveIdleStartTime( index );
		}

		return startTime;
	}

	/// <returns>IdleTime[sec]</returns>
	public int tGetIdleTime( int index )
	{
		long crntTime = tGetCrntTime();

		// Example: start 1000 and now 21000 give 20000 s elapsed; for index 0 with extraIdleTime 0
		// that exceeds 14400 (4 hours), so 14400 is returned. A start of 0 returns 0, and the int
		// cast only happens below the cap.
		long elapsedTime = ( idleStartTime[index] > 0 ? crntTime - idleStartTime[index] : 0 );
		return ( elapsedTime > getMaxIdleTime( index ) ? getMaxIdleTime( index ) : (int)elapsedTime );
	}

	public long tSaveIdleStartTime( int index )
	{
		idleStartTime[index] = tGetCrntTime();

		string tag = "idleTime" + index;
		tSaveCommonData<long>( settingSaveTag, tag, idleStartTime[index] );
		return idleStartTime[index];
	}

	public void tRewindIdleTime( int index, long rewindTime )
	{
		string tag = "idleTime" + index;
		long rewoundTime = 0;

		// Subtracting moves the start earlier, so elapsed idle time grows by rewindTime seconds: a
		// start of 5000 rewound by 300 becomes 4700. With no stored start, the field becomes 0,
		// which tGetIdleTime reads as no idle time.
		if( ES2.Exists( settingSaveTag + "?tag=" + tag ) )
		{
			tLoadCommonData<long>( settingSaveTag, tag, out rewoundTime, 0 );
			rewoundTime -= rewindTime;
			tSaveCommonData<long>( settingSaveTag, tag, rewoundTime );
		}

		idleStartTime[index] = rewoundTime;
	}

	public void checkIdleTime( int index )
	{
		idleTime[index] = tGetIdleTime( index );
	}

	/// <summary>
	/// For test
	/// </summary>
	public void debugIdleStartTime( long rewind )
	{
		// Makes timer 0 look as if it started rewind seconds ago, and saves that.
		idleStartTime[0] = tGetCrntTime() - rewind;
		tSaveCommonData<long>( settingSaveTag, "idleTime0", idleStartTime[0] );
	}

	/*** COMMON ***/
	private void tSaveCommonData<T>( string fileName, string tag, T data )
	{
		ES2.Save( data, fileName + "?tag=" + tag );
	}

	private bool tLoadCommonData<T>( string fileName, string tag, out T data, T defaultValue )
	{
		if( ES2.Exists( fileName + "?tag=" + tag ) )
		{
			data = ES2.Load<T>( fileName + "?tag=" + tag );
			return true;
		}
		else
		{
			data = defaultValue;
			return false;
		}
	}

	private void tSaveCommonList<T>( string fileName, string tag, List<T> data )
	{
		ES2.Save( data, fileName + "?tag=" + tag );
	}

	private void tLoadCommonList<T>( string fileName, string tag, List<T> data )
	{
		data.Clear();

		if( ES2.Exists( fileName + "?tag=" + tag ) )
		{
			data.AddRange( ES2.LoadList<T>( fileName + "?tag=" + tag ) );
		}
	}

	/*** FOR TEST ***/
	/// <summary>
	/// Reference all Recent data of save data.
	/// </summary>
	public void referRxSaveData<T>( string tag )
	{
		// Logs the value under tag in each slot, or "not exist.", one line per slot.
		string logStr = tag + "\n";
		for( int i = 0; i < saveTags.Length; i++ )
		{
			logStr += "slot" + i + " : ";
			if( ES2.Exists( saveTags[i] + "?tag=" + tag ) )
			{
				logStr += ES2.Load<T>( saveTags[i] + "?tag=" + tag );
			}
			else
			{
				logStr += "not exist.";
			}
			logStr += "\n";
		}
		Debug.Log( logStr );
	}

	public long tGetCrntTime()
	{
		// Seconds since 1970 in UTC, so a daylight-saving or time-zone change shifts no idle duration.
		return (long)( DateTime.UtcNow - UnixEpoch ).TotalSeconds;
	}
}
