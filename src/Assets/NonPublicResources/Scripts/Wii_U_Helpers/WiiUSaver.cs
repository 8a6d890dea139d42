using UnityEngine;


/// <summary>
/// Actually save (not just flush) to the Wii U's internal storage.
/// Will throw debug output in case of error.
/// </summary>
public static class WiiUSaver {


	public static void SaveToWiiU() {
		WiiUSAVECommand cmd = WiiUSave.SaveCommand(WiiUSave.accountNo);

		long freeSpace = 0;
		WiiUSave.FSStatus error = cmd.GetFreeSpaceSize(out freeSpace);

		// At least 1 MiB (1048576 bytes) is required, or the raw prefs size if larger; 300 KB of
		// data still needs 1048576.
		long needSpace = System.Math.Max(1024 * 1024,
			WiiUPlayerPrefsHelper.rawData.Length);

		if (error == WiiUSave.FSStatus.FS_STATUS_OK) {
			if (freeSpace < needSpace) {
				Debug.LogError("SaveToWiiU() ERROR! Reason: Not enough space\n"
					 + " NeedSpace: " + needSpace + " FreeSpace: " + freeSpace);
				return;
			}
			Debug.Log("Wii U Save!");
			PlayerPrefs.Save();
			// PlayerPrefs.Save alone only flushes. FlushQuota commits the data to storage.
			error = cmd.FlushQuota();
			if (error != WiiUSave.FSStatus.FS_STATUS_OK) {
				Debug.LogError("SaveToWiiU() ERROR! Reason: FlushQuota failed");
			}
		} else {
			Debug.LogError("SaveToWiiU() ERROR! Reason: GetFreeSpaceSize failed");
			return;
		}
	}
}
