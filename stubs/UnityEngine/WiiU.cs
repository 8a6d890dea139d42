// Stand-in for the Wii U SDK's Unity bindings: console settings stored, the GamePad driven by the host, saves to the PlayerPrefs file.
using System;
using System.IO;

namespace UnityEngine
{
	public enum WiiUGamePad1Source { TV1 }

	public static class WiiUCore
	{
		public static bool homeMenuEnabled = true;
		public static WiiUGamePad1Source gamePad1Source = WiiUGamePad1Source.TV1;
	}

	public enum WiiUGamePadButton
	{
		BUTTON_A, BUTTON_X, BUTTON_UP, BUTTON_DOWN, BUTTON_PLUS,
		STICK_L_UP, STICK_L_DOWN, SIMULATED_SWIPE_UP, SIMULATED_SWIPE_DOWN
	}

	public class WiiUGamePad
	{
		const int count = (int)WiiUGamePadButton.SIMULATED_SWIPE_DOWN + 1;
		internal readonly bool[] held = new bool[count];
		readonly bool[] sampled = new bool[count], down = new bool[count], up = new bool[count];

		public bool GetButton(WiiUGamePadButton button) { return sampled[(int)button]; }
		public bool GetButtonDown(WiiUGamePadButton button) { return down[(int)button]; }
		public bool GetButtonUp(WiiUGamePadButton button) { return up[(int)button]; }

		// once a frame before Update: the host's state is this frame's, a change since the last frame its Down or Up
		internal void Sample()
		{
			for (int i = 0; i < count; i++)
			{
				down[i] = held[i] && !sampled[i];
				up[i] = !held[i] && sampled[i];
				sampled[i] = held[i];
			}
		}
	}

	public static class WiiUInput
	{
		static readonly WiiUGamePad gamePad = new WiiUGamePad();

		static WiiUInput() { PlayerLoop.beforeUpdate.Add(gamePad.Sample); }

		public static WiiUGamePad GetGamePad() { return gamePad; }

		// the host holds or releases a button; the scripts see it from the next frame
		public static void SetButton(WiiUGamePadButton button, bool held) { gamePad.held[(int)button] = held; }
	}

	public static class WiiUSave
	{
		public enum FSStatus { FS_STATUS_OK, FS_STATUS_NOT_FOUND }

		public static int accountNo = 1;

		public static WiiUSAVECommand SaveCommand(int accountNo) { return new WiiUSAVECommand(accountNo); }
	}

	public class WiiUSAVECommand
	{
		public readonly int accountNo;

		internal WiiUSAVECommand(int accountNo) { this.accountNo = accountNo; }

		// free space of the mounted disk that holds the PlayerPrefs file
		public WiiUSave.FSStatus GetFreeSpaceSize(out long freeSpace)
		{
			string path = PlayerPrefs.SavePath;
			DriveInfo best = null;
			int bestLength = -1;
			foreach (DriveInfo d in DriveInfo.GetDrives())
			{
				string root = d.RootDirectory.FullName.TrimEnd('/', '\\') + Path.DirectorySeparatorChar;
				if (root.Length > bestLength && path.StartsWith(root, StringComparison.Ordinal)) { best = d; bestLength = root.Length; }
			}
			freeSpace = best == null ? 0 : best.AvailableFreeSpace;
			return best == null ? WiiUSave.FSStatus.FS_STATUS_NOT_FOUND : WiiUSave.FSStatus.FS_STATUS_OK;
		}

		// OK once the file on disk holds the current PlayerPrefs
		public WiiUSave.FSStatus FlushQuota()
		{
			string path = PlayerPrefs.SavePath;
			bool written = File.Exists(path) && File.ReadAllBytes(path).AsSpan().SequenceEqual(PlayerPrefs.Serialize());
			return written ? WiiUSave.FSStatus.FS_STATUS_OK : WiiUSave.FSStatus.FS_STATUS_NOT_FOUND;
		}
	}

	public static class WiiUPlayerPrefsHelper
	{
		public static byte[] rawData { get { return PlayerPrefs.Serialize(); } }
	}
}
