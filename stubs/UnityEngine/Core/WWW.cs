// Stand-in for the Unity engine: WWW, reading file:// URLs from disk; there is no network, so other URLs fail.
using System.IO;
using System.Text;

namespace UnityEngine {
	public class WWW : CustomYieldInstruction {
		public string url { get; private set; }
		public string text { get; private set; }
		public byte[] bytes { get; private set; }
		public string error { get; private set; }
		/// <summary>
		/// Always true, because the constructor reads the whole file before returning; Unity's WWW
		/// loads asynchronously, and isDone stays false until the download finishes.
		/// </summary>
		public bool isDone { get { return true; } }
		public override bool keepWaiting { get { return !isDone; } }

		public WWW(string url) {
			this.url = url;
			text = "";
			bytes = new byte[0];
			if (!url.StartsWith("file:")) { error = "Cannot connect to destination host"; return; }
			string path = url.Substring("file:".Length);
			if (path.StartsWith("///")) path = path.Substring(2);
			else if (path.StartsWith("//localhost/")) path = path.Substring("//localhost".Length);
			try {
				bytes = File.ReadAllBytes(path);
				using (StreamReader reader = new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true)) text = reader.ReadToEnd();
			}
			catch (IOException e) { error = e.Message; }
			catch (System.UnauthorizedAccessException e) { error = e.Message; }
		}
	}
}
