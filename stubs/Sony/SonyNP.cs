// Stand-in for Sony's PS4 NP plug-in (Sony.NP, title storage): there is no PlayStation Network
// here, so a title-storage request is refused with an error code and GetLastError says why.
using System;

namespace Sony.NP.Messages {
	public class PluginMessage { }

	public delegate void MessageHandler(PluginMessage msg);
}

namespace Sony.NP {
	using Sony.NP.Messages;

	public enum ErrorCode { SCE_OK = 0, NP_ERR_NOT_INITIALIZED }

	public struct ResultCode {
		public ErrorCode lastError;
		public int lastErrorSCE;
		public string className;
	}

	public static class TusTss {
		static ResultCode lastResult;

		public static event MessageHandler OnTssDataRecieved;
		public static event MessageHandler OnTssNoData;
		public static event MessageHandler OnTusTssError;

		public static ErrorCode RequestTssDataFromSlot(int slot) {
			lastResult = new ResultCode { lastError = ErrorCode.NP_ERR_NOT_INITIALIZED, className = "TusTss" };
			UnityEngine.Debug.LogError("TusTss: no PlayStation Network here, title storage slot " + slot + " cannot be requested");
			return lastResult.lastError;
		}

		public static void GetLastError(ref ResultCode result) {
			result = lastResult;
		}

		/// <summary>Data of the last slot received; no slot is ever received here.</summary>
		public static byte[] GetTssData() {
			return null;
		}
	}
}
