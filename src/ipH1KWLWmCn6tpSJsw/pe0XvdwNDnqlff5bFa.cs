/*
 * Implements a LicenseProvider whose GetLicense returns the license built by puUVpkX9aT. When the
 * shared license bytes become a different array longer than 20 bytes, it raises LicenseLoaded,
 * polling every two seconds until a handler is attached. Static fields carry that pending state
 * between GetLicense and the timer callback. Further helpers copy key trees, flatten or rebuild
 * key values, and show a message box on Windows.
 */
namespace ipH1KWLWmCn6tpSJsw
{
	using System;
	using System.Runtime.InteropServices;
	using System.Security.Cryptography;
	using System.Threading;

	internal partial class pe0XvdwNDnqlff5bFa : System.ComponentModel.LicenseProvider
	{
		internal static YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.rAe2fH5P0oeYMUHp9qr SharedLicenseData;
		private Timer primaryTimer;
		private Timer secondaryTimer;
		private Type licensedType;
		private YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.rAe2fH5P0oeYMUHp9qr licenseData;
		private static int stateValue1;
		private static int stateValue2;
		private static int stateValue3;
		private static int stateValue4;
		private static string textValue1;
		private static string textValue2;
		private static string textValue3;
		private static string textValue4;
		private static string textValue5;
		private static string textValue6;
		private static string textValue7;
		private static string textValue8;
		private static string textValue9;
		private static int limitValue1;
		private static int limitValue2;
		private static string statusText;
		private static DateTime startDate;
		private static DateTime endDate;
		/// <summary>
		/// Polling timer; it exists only while a notification is pending and no handler is
		/// attached.
		/// </summary>
		private static Timer licenseLoadTimer;
		/// <summary>
		/// Set by GetLicense when new license bytes appear, and cleared once LicenseLoaded has been
		/// raised.
		/// </summary>
		private static bool licenseLoadPending;
		private static bool flagA;
		private static bool flagB;
		private static bool flagC;
		private static object syncRootA;
		private static object syncRootB;
		private static qkenS0Rfv9Psfn82DFWt helperInstance;
		private static byte[] licenseBytes;
		[DllImport("user32.dll", EntryPoint = "MessageBox", CharSet = CharSet.Auto)]
		public static extern int MessageBox(IntPtr hWnd, string text, string caption, int type);

		[DllImport(
			"kernel32.dll",
			CharSet = CharSet.Auto,
			EntryPoint = "TerminateProcess",
			SetLastError = true)]
		internal static extern bool TerminateProcess(IntPtr processHandle, int exitCode);

		[DllImport(
			"kernel32.dll",
			CharSet = CharSet.Ansi,
			EntryPoint = "GetCurrentProcess",
			SetLastError = true)]
		internal static extern IntPtr GetCurrentProcess();

		 internal static void ShowMessage(string text, string caption = "")
		 {
			 if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
			 {
				 IntPtr owner = IntPtr.Zero;
				 // Type 0 gives a box with only an OK button and no owner window; on Linux and
				 // macOS nothing is shown.
				 MessageBox(owner, text, caption, 0);
				 return;
			 }
			 if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
			 {
				 return;
			 }
			 if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
			 {
				 return;
			 }
			 RuntimeInformation.OSDescription.ToLower().Contains(pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(unchecked(2072183583 + 2136498505) ^ -86253052));
		 }

		/// <summary>
		/// hl2JIdYtsa is called on the target only after the whole tree is copied; the shown code
		/// returns true in every case.
		/// </summary>
		private bool CopyKeyTo(vC7thh5Saq4mD3If4x1 source, string targetPath)
		{
			vC7thh5Saq4mD3If4x1 target = vC7thh5Saq4mD3If4x1.RXpJi9WTiO().TuBJfOQsBG(targetPath);
			this.CopyKeyContents(source, target);
			target.hl2JIdYtsa();
			return true;
		}

		/// <summary>
		/// Values are copied first, then each subkey is recreated under target and filled
		/// recursively, so the whole tree below source is reproduced.
		/// </summary>
		private void CopyKeyContents(vC7thh5Saq4mD3If4x1 source, vC7thh5Saq4mD3If4x1 target)
		{
			foreach (string name in source.iGjJoad1iX())
			{
				string value = source.Fd0Jtj6PwK(name);
				target.UtXJbSP2wD(name, value);
			}
			foreach (string subKeyName in source.qVnJ76lwJ9())
			{
				vC7thh5Saq4mD3If4x1 sourceSubKey = source.owRJ23yTt7(subKeyName, false);
				vC7thh5Saq4mD3If4x1 targetSubKey = target.TuBJfOQsBG(subKeyName);
				this.CopyKeyContents(sourceSubKey, targetSubKey);
			}
		}

		private void SaveKeyValues(vC7thh5Saq4mD3If4x1 key, string path)
		{
			string text = "";
			// Each value becomes name, separator, value, with a second separator between entries
			// but not before the first; an empty key still stores an empty string.
			foreach (string text2 in key.iGjJoad1iX())
			{
				string text3 = key.Fd0Jtj6PwK(text2).ToString();
				if (text.Length > 0)
				{
					text += pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(-1458677956 ^ -1458697258);
				}
				text = string.Concat(new string[]
				{
					text,
					text2,
					pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(unchecked(1377187453 + -1183970125) ^ 193208282),
					text3
				});
			}
			YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd store = new YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd();
			store.HQY5783aM7(text, path);
		}

		private void RestoreKeyValues(string data, string path)
		{
			YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd store = new YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd();
			// The stored data goes through T6X5ItB6de before being split on '|' into alternating
			// names and values.
			string[] array = store.T6X5ItB6de(data).Split(new char[]
			{
				'|'
			});
			vC7thh5Saq4mD3If4x1 key = vC7thh5Saq4mD3If4x1.RXpJi9WTiO().TuBJfOQsBG(path);
			// Integer division pairs the parts: "a|1|b|2" gives 2 pairs, while "a|1|b" gives 3/2 =
			// 1 pair and the trailing "b" is dropped.
			for (int k = 0; k < array.Length / 2; k++)
			{
				key.UtXJbSP2wD(array[k * 2], array[k * 2 + 1]);
			}
			key.hl2JIdYtsa();
		}

		internal static void CheckLicenseLoaded(object state)
		{
			if (pe0XvdwNDnqlff5bFa.licenseLoadPending)
			{
				// LicenseLoaded is held back until a handler is attached, so a notification
				// arriving before subscribers is not lost.
				if (License.Status.LicenseLoadEventAttached())
				{
					pe0XvdwNDnqlff5bFa.licenseLoadPending = false;
					if (pe0XvdwNDnqlff5bFa.licenseLoadTimer != null)
					{
						// Change(-1, -1) stops further callbacks before the reference is dropped.
						pe0XvdwNDnqlff5bFa.licenseLoadTimer.Change(-1, -1);
						pe0XvdwNDnqlff5bFa.licenseLoadTimer = null;
					}
					License.Status.LicenseLoaded(License.Status.License);
					return;
				}
				// Only one polling timer is created; later calls while it exists do nothing and
				// leave it retrying every 2000 ms.
				if (pe0XvdwNDnqlff5bFa.licenseLoadTimer == null)
				{
					pe0XvdwNDnqlff5bFa.licenseLoadTimer = new Timer(new TimerCallback(pe0XvdwNDnqlff5bFa.CheckLicenseLoaded), null, 2000, 2000);
					return;
				}
			}
			else if (pe0XvdwNDnqlff5bFa.licenseLoadTimer != null)
			{
				// With nothing pending, any leftover timer is stopped and cleared.
				pe0XvdwNDnqlff5bFa.licenseLoadTimer.Change(-1, -1);
				pe0XvdwNDnqlff5bFa.licenseLoadTimer = null;
			}
		}

		public override System.ComponentModel.License GetLicense(System.ComponentModel.LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			// The reference is captured before puUVpkX9aT runs, so a new array set during that
			// call can be detected.
			byte[] license = License.Status.License;
			System.ComponentModel.License license2 = puUVpkX9aT(new byte[0]);
			// The comparison is by reference, not content; 21 bytes qualifies, 20 does not.
			if (License.Status.License != null && License.Status.License.Length > 20 && License.Status.License != license)
			{
				pe0XvdwNDnqlff5bFa.licenseLoadPending = true;
				pe0XvdwNDnqlff5bFa.CheckLicenseLoaded(null);
			}
			return license2;
		}
	}
}
