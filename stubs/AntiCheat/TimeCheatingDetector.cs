// Stand-in for Anti-Cheat Toolkit's TimeCheatingDetector (CodeStage.AntiCheat.Detectors): compares the device clock with a reference clock, this machine's UTC clock in place of the online time server.
using System;
using System.Collections;
using UnityEngine;

namespace CodeStage.AntiCheat.Detectors {
	public class TimeCheatingDetector : MonoBehaviour {
		public enum CheckResult { Unknown, CheckPassed, WrongTimeDetected, CheatDetected, Error }
		public enum ErrorKind { NoError, OnlineTimeError, Unknown }

		/// <summary>The last one created, as the scene holds one.</summary>
		public static TimeCheatingDetector Instance { get; private set; }

		/// <summary>Minutes the device clock may differ from the reference clock.</summary>
		public int wrongTimeThreshold = 65;
		/// <summary>Stands in for the online time server; a test may point it elsewhere.</summary>
		public Func<DateTime> referenceClock = () => DateTime.UtcNow;

		public event Action<CheckResult, ErrorKind> CheatChecked;

		public bool IsCheckingForCheat { get; private set; }

		public TimeCheatingDetector() {
			Instance = this;
		}

		/// <summary>Does nothing while a check runs; the result is raised on a later frame.</summary>
		public bool ForceCheck() {
			if (IsCheckingForCheat) return false;
			IsCheckingForCheat = true;
			StartCoroutine(check());
			return true;
		}

		IEnumerator check() {
			yield return null;
			var diff = (DateTime.UtcNow - referenceClock().ToUniversalTime()).Duration();
			var result = diff.TotalMinutes > wrongTimeThreshold ? CheckResult.WrongTimeDetected : CheckResult.CheckPassed;
			IsCheckingForCheat = false;
			CheatChecked?.Invoke(result, ErrorKind.NoError);
		}
	}
}
