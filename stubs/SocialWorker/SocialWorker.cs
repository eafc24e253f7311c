// Stand-in for the SocialWorker share plugin (SWorker): a post to a known service is appended as a line to persistentDataPath/social_posts.txt.
using System;
using System.IO;
using UnityEngine;

namespace SWorker {
	public enum SocialWorkerResult { Success, NotAvailable, Cancel, Error }

	public static class SocialWorker {
		// Host input: the user cancels the share sheet.
		public static bool HostCancel;

		public static void Post(string service, string message, string url, string imagePath, Action<SocialWorkerResult> onResult) {
			SocialWorkerResult result;
			if (service != "Twitter" && service != "LINE" && service != "Facebook" && service != "Instagram") {
				result = SocialWorkerResult.NotAvailable;
			} else if (HostCancel) {
				result = SocialWorkerResult.Cancel;
			} else {
				try {
					Directory.CreateDirectory(Application.persistentDataPath);
					File.AppendAllText(Path.Combine(Application.persistentDataPath, "social_posts.txt"),
						service + "\t" + (message ?? "").Replace("\r", "").Replace("\n", "\\n") + "\t" + url + "\t" + imagePath + "\n");
					result = SocialWorkerResult.Success;
				} catch (IOException) {
					result = SocialWorkerResult.Error;
				}
			}
			if (onResult != null) onResult(result);
		}
	}
}
