// Stand-in for Sony's PS4 SavedGames plug-in (Sony.PS4.SavedGame): there is no PS4 save-data
// storage here, so no save exists, and save and load requests report failure through their own
// events (OnSaveError, OnLoadError) when Main.Update pumps the plug-in, as its results do on a PS4.
using System;
using System.Collections.Generic;

namespace Sony.PS4.SavedGame.Messages {
	public enum MessageType { Log, LogError, SaveError, LoadError }

	public class PluginMessage {
		public MessageType type;
		public string Text;

		public PluginMessage(MessageType type, string text) {
			this.type = type;
			Text = text;
		}
	}

	public delegate void MessageHandler(PluginMessage msg);
}

namespace Sony.PS4.SavedGame {
	using Sony.PS4.SavedGame.Messages;

	public static class Main {
		static readonly Queue<Action> pending = new Queue<Action>();

		public static event MessageHandler OnLog;
		public static event MessageHandler OnLogWarning;
		public static event MessageHandler OnLogError;

		public static void Initialise() {
			Post(() => OnLog?.Invoke(new PluginMessage(MessageType.Log, "Initialised without PS4 save-data storage")));
		}

		/// <summary>Raises the results of the requests made since the last call.</summary>
		public static void Update() {
			int count = pending.Count;
			for (int i = 0; i < count; i++) {
				pending.Dequeue()();
			}
		}

		internal static void Post(Action result) {
			pending.Enqueue(result);
		}

		internal static void PostLogError(string text) {
			Post(() => OnLogError?.Invoke(new PluginMessage(MessageType.LogError, text)));
		}
	}

	public static class SaveLoad {
		/// <summary>SCE_SAVE_DATA_ERROR_NOT_FOUND: the answer of Exists when the slot holds no save.</summary>
		const uint notFound = 0x809F0008;
		const string noStorage = "No PS4 save-data storage here";

		public enum DialogSysmsgType { NOSPACE, NOSPACE_CONTINUABLE }

		public struct SavedGameSlotParams {
			public string dirName;
			public string fileName;
			public string iconPath;
			public string newTitle;
			public string title;
			public string subTitle;
			public string detail;
			public string titleId;
			public int userId;
			public DialogSysmsgType noSpaceSysMsg;
		}

		public static event MessageHandler OnGameSaved;
		public static event MessageHandler OnGameLoaded;
		public static event MessageHandler OnGameDeleted;
		public static event MessageHandler OnCanceled;
		public static event MessageHandler OnSaveError;
		public static event MessageHandler OnLoadError;
		public static event MessageHandler OnLoadNoData;

		public static uint Exists(SavedGameSlotParams slotParams) {
			return notFound;
		}

		public static bool SaveGame(byte[] data, SavedGameSlotParams slotParams, bool useDialogs) {
			Main.Post(() => OnSaveError?.Invoke(new PluginMessage(MessageType.SaveError, noStorage + ": " + slotParams.dirName + " not saved")));
			return true;
		}

		public static bool LoadGame(SavedGameSlotParams slotParams, bool useDialogs) {
			Main.Post(() => OnLoadError?.Invoke(new PluginMessage(MessageType.LoadError, noStorage + ": " + slotParams.dirName + " not loaded")));
			return true;
		}

		public static bool Delete(SavedGameSlotParams slotParams, bool useDialogs) {
			Main.PostLogError(noStorage + ": " + slotParams.dirName + " not deleted");
			return true;
		}

		/// <summary>Data of the last completed load; none ever completes here.</summary>
		public static byte[] GetLoadedGame() {
			return null;
		}
	}
}
