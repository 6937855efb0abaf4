/*
 * Handles a lapsed license, a once-a-day check, and the use of a reset key or request code, all
 * reading settings from the shared static YKZVMmo0Xp. OnLicenseExpired runs a fixed sequence: it
 * disposes a held object, may show a filled-in message through a reflected handler type or the
 * static bi3pB3LtaV, may start a configured program, and may finally call rH7VkbiR2n.
 * ApplyResetKey decodes a key and checks its machine part against nine locally computed
 * identifiers. If none of four "used" markers exists, it writes those markers and removes the
 * entries and trial directory that GetRequestCode creates. OnDailyCheck shares the static date
 * rwMRIYfqTe9 and the lock jwoRIiWYEKf with other code.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
namespace ipH1KWLWmCn6tpSJsw
{
	internal partial class pe0XvdwNDnqlff5bFa : LicenseProvider
	{
		/// <summary>
		/// SortedList.Add throws on a duplicate or null key. Swallowing every exception leaves the
		/// list unchanged in those cases instead of failing the caller.
		/// </summary>
		private void TryAddToList(SortedList list, object key, object value)
		{
			try
			{
				list.Add(key, value);
			}
			catch
			{
			}
		}
		/// <summary>
		/// The signature matches a timer callback, and state is not read. Each step sits in its own
		/// try, so a failure in one step still lets the later steps run.
		/// </summary>
		private void OnLicenseExpired(object state)
		{
			try
			{
				// Disposal comes first, and any error is ignored, including a null field.
				AJFRIAjpxPj.Dispose();
			}
			catch
			{
			}
			// The null check creates the qkenS0Rfv9Psfn82DFWt instance once, so a repeated call
			// keeps the existing object rather than replacing it.
			if (pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.IFUUAxZEkI && null == pe0XvdwNDnqlff5bFa.zBCRI8aVtFT)
			{
				pe0XvdwNDnqlff5bFa.zBCRI8aVtFT = new pe0XvdwNDnqlff5bFa.qkenS0Rfv9Psfn82DFWt();
			}
			try
			{
				if (pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.iNKUIpGEKC)
				{
					// The message is a template. The five Replace calls put current values in
					// place of tokens: KLKRIZfIOVF under two different tokens, then dqwRI6HySbb,
					// JoaRIQ53M2c and SXmRIKaYv3A.
					string message = pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.aqSUPN9w70;
					message = message.Replace(pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(1024946024 >> 1 ^ 512442362), pe0XvdwNDnqlff5bFa.KLKRIZfIOVF.ToString());
					message = message.Replace(pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(-1111014727 ^ -1110981291), pe0XvdwNDnqlff5bFa.KLKRIZfIOVF.ToString());
					message = message.Replace(pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(-1358952256 ^ -1358921624), pe0XvdwNDnqlff5bFa.dqwRI6HySbb.ToString());
					message = message.Replace(pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(-286512951 ^ -286482423), pe0XvdwNDnqlff5bFa.JoaRIQ53M2c.ToString());
					message = message.Replace(pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(~1467853658 ^ -1467818831), pe0XvdwNDnqlff5bFa.SXmRIKaYv3A.ToString());
					// With a handler type set, the code builds an instance through its
					// parameterless constructor and sets four properties by name, the last one to
					// the filled-in message. It then invokes one method. If there is no such
					// constructor, Invoke fails on null; that failure and any other skip the
					// remaining calls silently, and the static fallback is not used.
					if (this.G70RIvrTuFR != null)
					{
						try
						{
							object handler = this.G70RIvrTuFR.GetConstructor(new Type[0]).Invoke(new object[0]);
							this.G70RIvrTuFR.InvokeMember(pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(293522717 ^ 293488127), BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.SetProperty, null, handler, new object[]
							{
								pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.kj6Uo79UWg
							});
							this.G70RIvrTuFR.InvokeMember(pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(unchecked(-1926971522 - 179888112) ^ -2106894682), BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.SetProperty, null, handler, new object[]
							{
								pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.qyWUHup9DQ
							});
							this.G70RIvrTuFR.InvokeMember(pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(-286512951 ^ -286481989), BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.SetProperty, null, handler, new object[]
							{
								pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.s8qUdtIVmh
							});
							this.G70RIvrTuFR.InvokeMember(pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(-1037648770 ^ -1037683338), BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.SetProperty, null, handler, new object[]
							{
								message
							});
							this.G70RIvrTuFR.InvokeMember(pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(-969571396 ^ -969602330), BindingFlags.InvokeMethod, null, handler, new object[0]);
						}
						catch
						{
						}
					}
					else
					{
						// Without a handler type, the message and kj6Uo79UWg go to the static
						// bi3pB3LtaV instead.
						pe0XvdwNDnqlff5bFa.bi3pB3LtaV(message, pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.kj6Uo79UWg);
					}
				}
			}
			catch
			{
			}
			// An empty setting skips the launch entirely.
			if (pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.NkMUW7Ew95.Length > 0)
			{
				string program = pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.NkMUW7Ew95.Trim();
				string arguments = "";
				try
				{
					// This splits the command at the first case-insensitive match of a token,
					// cutting at index + 5. For example, a match at index 10 leaves characters 0
					// to 14 as the program and the trimmed rest as the arguments. A match at
					// position 0, or none (-1), keeps the whole text as the program.
					int index = program.ToUpper().IndexOf(pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(-567956738 ^ -567991500));
					if (index > 0)
					{
						arguments = program.Substring(index + 5).Trim();
						program = program.Substring(0, index + 5).Trim();
					}
				}
				catch
				{
				}
				try
				{
					// The program path is resolved in two tries. First the path as given is tried
					// against the current directory. Then only its file name is tried inside the
					// directory of the path that NXXJdBdMTX returns. If neither file exists, the
					// text stays as written.
					if (File.Exists(Path.GetFullPath(program)))
					{
						program = Path.GetFullPath(program);
					}
					else if (File.Exists(Path.GetDirectoryName(pe0XvdwNDnqlff5bFa.LEdZKA5dvYvJOJp0VHn.NXXJdBdMTX()) + pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(-697976480 ^ -697979112) + Path.GetFileName(program)))
					{
						program = Path.GetDirectoryName(pe0XvdwNDnqlff5bFa.LEdZKA5dvYvJOJp0VHn.NXXJdBdMTX()) + pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(-1103259084 >> 6 ^ -17244144) + Path.GetFileName(program);
					}
				}
				catch
				{
				}
				try
				{
					// The one-argument overload is used when there are no arguments; any failure
					// to start is ignored.
					if (arguments.Length == 0)
					{
						Process.Start(program);
					}
					else
					{
						Process.Start(program, arguments);
					}
				}
				catch
				{
				}
			}
			// This runs last, after the message and the launch, and only when IFUUAxZEkI is set.
			if (pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.IFUUAxZEkI)
			{
				pe0XvdwNDnqlff5bFa.rH7VkbiR2n(pe0XvdwNDnqlff5bFa.wt4VW0mffI(), 1);
			}
		}
		/// <summary>
		/// The work runs at most once per calendar date per process. The stored date is compared
		/// with today's midnight, and the new date is stored before the work runs. For example,
		/// calls at 23:59 and again at 00:01 run it twice, while a second call at 00:05 does
		/// nothing.
		/// </summary>
		private void OnDailyCheck(object state)
		{
			if (pe0XvdwNDnqlff5bFa.rwMRIYfqTe9 != new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day))
			{
				pe0XvdwNDnqlff5bFa.rwMRIYfqTe9 = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
				lock (pe0XvdwNDnqlff5bFa.jwoRIiWYEKf)
				{
					// The call takes the same path as RunCheck, with a fixed one-byte payload of
					// 1. The lock serializes it with other code that holds jwoRIiWYEKf.
					new pe0XvdwNDnqlff5bFa().puUVpkX9aT(new byte[]
					{
						1
					});
				}
			}
		}
		/// <summary>
		/// The value is encoded with vRfpJr2l53 under the key from FDiMWGVvrT, and the encoded text
		/// is compared by ordinal string equality. A null expected throws from ToString.
		/// </summary>
		internal static bool IsMatchingCode(string value, string expected)
		{
			return YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.vRfpJr2l53(value, YKZVMmo0Xp.dyxYmRhnZL.FDiMWGVvrT()).ToString() == expected.ToString();
		}
		/// <summary>
		/// Returns true only when the decoded machine part equals one of the nine identifiers and
		/// no used-marker is found. Any exception thrown inside the try, such as a malformed key,
		/// returns false.
		/// </summary>
		internal static bool ApplyResetKey(string key)
		{
			// This call is outside the try, so its exceptions reach the caller rather than
			// becoming false.
			YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.hSjgDM5Lv6FNuN4npos.CQEMADSKJ6();
			try
			{
				// Identifiers 2 to 8 all receive the same four settings, so they differ only in
				// how each method derives its value.
				string machineId1 = YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.EXwH7c5Va8uY76I7DLF.CTCkhHNNvs();
				string machineId2 = YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.EXwH7c5Va8uY76I7DLF.uIOhlZCAWD(pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.g4AUYgYquo, pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.tf2UXMXwsx, pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.dSoUs3s1f7, pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.EWtUeWId1A);
				string machineId3 = YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.EXwH7c5Va8uY76I7DLF.E2Nhz2a86N(pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.g4AUYgYquo, pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.tf2UXMXwsx, pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.dSoUs3s1f7, pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.EWtUeWId1A);
				string machineId4 = YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.EXwH7c5Va8uY76I7DLF.iQOka8M45h(pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.g4AUYgYquo, pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.tf2UXMXwsx, pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.dSoUs3s1f7, pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.EWtUeWId1A);
				string machineId5 = YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.EXwH7c5Va8uY76I7DLF.xFsk5gRsdt(pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.g4AUYgYquo, pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.tf2UXMXwsx, pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.dSoUs3s1f7, pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.EWtUeWId1A);
				string machineId6 = YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.EXwH7c5Va8uY76I7DLF.HgBkVTSK9i(pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.g4AUYgYquo, pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.tf2UXMXwsx, pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.dSoUs3s1f7, pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.EWtUeWId1A);
				string machineId7 = YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.EXwH7c5Va8uY76I7DLF.gvxkTeRukq(pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.g4AUYgYquo, pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.tf2UXMXwsx, pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.dSoUs3s1f7, pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.EWtUeWId1A);
				string machineId8 = YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.EXwH7c5Va8uY76I7DLF.BkCkp8vkgy(pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.g4AUYgYquo, pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.tf2UXMXwsx, pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.dSoUs3s1f7, pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.EWtUeWId1A);
				string machineId9 = YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.EXwH7c5Va8uY76I7DLF.QCnhEX4PJX();
				// When the ninth identifier equals a fixed value, it falls back to the seventh.
				// GetRequestCode encodes that seventh value.
				if (machineId9 == pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(797919036 ^ 797908712))
				{
					machineId9 = machineId7;
				}
				// The key is decoded under the same settings key and split on '|'. Part 1 is the
				// machine id, and keyId repeats parts 0 and 2 twice. For example, "A|M|B" gives
				// keyMachineId "M" and keyId "ABAB". Fewer than three parts throws and yields
				// false, and any extra parts are ignored.
				string[] parts = YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.TldpLRYsmb(key, YKZVMmo0Xp.dyxYmRhnZL.FDiMWGVvrT()).Split(new char[]
				{
					'|'
				});
				string keyMachineId = parts[1];
				string keyId = parts[0] + parts[2] + parts[0] + parts[2];
				// Four independent lookups feed this flag, each in its own try. A lookup that
				// fails therefore counts as "not used" instead of rejecting the key.
				bool alreadyUsed = false;
				if (keyMachineId == machineId1 || keyMachineId == machineId2 || keyMachineId == machineId3 || keyMachineId == machineId4 || keyMachineId == machineId5 || keyMachineId == machineId6 || keyMachineId == machineId7 || keyMachineId == machineId8 || keyMachineId == machineId9)
				{
					try
					{
						string rootKey1 = pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(-2006637485 ^ -320600439 ^ 1686218236);
						// The lookup path joins a root, keyId and pt2MIu5GKR of the machine id. A
						// non-null result means the key was recorded before.
						if (pe0XvdwNDnqlff5bFa.vC7thh5Saq4mD3If4x1.l5KJ12gHY8().owRJ23yTt7(rootKey1 + pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(unchecked(-(-1873487580)) ^ 1873522094) + keyId + pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(615336104 ^ 615367876) + YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.hSjgDM5Lv6FNuN4npos.pt2MIu5GKR(keyMachineId) + pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(~-791213396 ^ 791182891), false) != null)
						{
							alreadyUsed = true;
						}
					}
					catch
					{
					}
					try
					{
						string rootKey2 = pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(1606934006 ^ 721216873 ^ 1966849977);
						if (pe0XvdwNDnqlff5bFa.vC7thh5Saq4mD3If4x1.RXpJi9WTiO().owRJ23yTt7(rootKey2 + pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(unchecked(518221773 - -842158721) ^ 1360349500) + keyId + pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(825875432 << 4 ^ 329069292) + YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.hSjgDM5Lv6FNuN4npos.pt2MIu5GKR(keyMachineId) + pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(1110630523 ^ 1110600451), false) != null)
						{
							alreadyUsed = true;
						}
					}
					catch
					{
					}
					try
					{
						string rootKey3 = pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(1893908765 ^ 1893877611);
						if (pe0XvdwNDnqlff5bFa.vC7thh5Saq4mD3If4x1.RXpJi9WTiO().owRJ23yTt7(rootKey3 + pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(-702024547 ^ 578456475 ^ -195169164) + keyId + pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(-1273723939 ^ -1273753679) + YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.hSjgDM5Lv6FNuN4npos.pt2MIu5GKR(keyMachineId) + pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(-662184160 ^ -662219688), false) != null)
						{
							alreadyUsed = true;
						}
					}
					catch
					{
					}
					try
					{
						// The directory name hashes a fixed prefix, the vAApUDyy3p form of the
						// settings key, the machine id and keyId. It is built with the same steps
						// as the directory created further down, under the common application data
						// folder.
						string markerName = YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.hSjgDM5Lv6FNuN4npos.pt2MIu5GKR(YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.K3B5QSeIWL(pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(892225905 >> 1 ^ 446146594) + YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.vAApUDyy3p(pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.dyxYmRhnZL.FDiMWGVvrT()) + keyMachineId + keyId));
						if (Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(-286512951 ^ -286478739) + markerName))
						{
							alreadyUsed = true;
						}
					}
					catch
					{
					}
					// Reuse is rejected before anything is written.
					if (alreadyUsed)
					{
						return false;
					}
					// Three writes record the key as used: one through l5KJ12gHY8 and two through
					// RXpJi9WTiO, each followed by hl2JIdYtsa. They mirror the three lookups
					// above, and errors are ignored.
					try
					{
						string rootKey4 = pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(-2100553004 ^ -2100519438);
						pe0XvdwNDnqlff5bFa.vC7thh5Saq4mD3If4x1 registryKey1 = pe0XvdwNDnqlff5bFa.vC7thh5Saq4mD3If4x1.l5KJ12gHY8();
						registryKey1.TuBJfOQsBG(rootKey4 + pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(1005180274 ^ 1005149696) + keyId + pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(unchecked(-(-1527648097)) ^ 1527677709) + YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.hSjgDM5Lv6FNuN4npos.pt2MIu5GKR(keyMachineId) + pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(209762526 ^ 209728422));
						registryKey1.hl2JIdYtsa();
					}
					catch
					{
					}
					try
					{
						string rootKey5 = pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(unchecked(207823385 + -2000748077) ^ -1792891702);
						pe0XvdwNDnqlff5bFa.vC7thh5Saq4mD3If4x1 registryKey2 = pe0XvdwNDnqlff5bFa.vC7thh5Saq4mD3If4x1.RXpJi9WTiO();
						registryKey2.TuBJfOQsBG(rootKey5 + pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(-1395546296 ^ -1395577798) + keyId + pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(unchecked(1377187453 + -1183970125) ^ 193253212) + YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.hSjgDM5Lv6FNuN4npos.pt2MIu5GKR(keyMachineId) + pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(373717013 ^ 373748589));
						registryKey2.hl2JIdYtsa();
					}
					catch
					{
					}
					try
					{
						string rootKey6 = pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(1686126377 << 2 ^ -1845462318);
						pe0XvdwNDnqlff5bFa.vC7thh5Saq4mD3If4x1 registryKey3 = pe0XvdwNDnqlff5bFa.vC7thh5Saq4mD3If4x1.RXpJi9WTiO();
						registryKey3.TuBJfOQsBG(rootKey6 + pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(~1467853658 ^ -1467818025) + keyId + pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(1162463697 ^ 1162429885) + YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.hSjgDM5Lv6FNuN4npos.pt2MIu5GKR(keyMachineId) + pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(unchecked(-293004625 - -821318751) ^ 528344182));
						registryKey3.hl2JIdYtsa();
					}
					catch
					{
					}
					try
					{
						// Creating this directory gives the fourth lookup something to find on a
						// later attempt with the same key on this machine.
						string markerName = YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.hSjgDM5Lv6FNuN4npos.pt2MIu5GKR(YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.K3B5QSeIWL(pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(1776751461 ^ -446352096 ^ -1937593633) + YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.vAApUDyy3p(pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.dyxYmRhnZL.FDiMWGVvrT()) + keyMachineId + keyId));
						Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(-567956738 ^ -567989158) + markerName);
					}
					catch
					{
					}
					// These three removals use paths of the same shape as the two entries
					// GetRequestCode writes. They are keyed by vAApUDyy3p of the settings key,
					// passed through pt2MIu5GKR in the last two.
					try
					{
						string rootKey7 = pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(105082306 ^ 105114340);
						string subKey7 = pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(~-123689609 ^ 123723216);
						pe0XvdwNDnqlff5bFa.vC7thh5Saq4mD3If4x1.l5KJ12gHY8().It4JAmlcNh(rootKey7 + subKey7 + YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.vAApUDyy3p(pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.dyxYmRhnZL.FDiMWGVvrT()), false);
					}
					catch
					{
					}
					try
					{
						string rootKey8 = pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(-1268088387 ^ -1268119909);
						string subKey8 = pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(unchecked(1377187453 + -1183970125) ^ 193250408);
						pe0XvdwNDnqlff5bFa.vC7thh5Saq4mD3If4x1.RXpJi9WTiO().It4JAmlcNh(rootKey8 + subKey8 + YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.hSjgDM5Lv6FNuN4npos.pt2MIu5GKR(YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.vAApUDyy3p(pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.dyxYmRhnZL.FDiMWGVvrT())), false);
					}
					catch
					{
					}
					try
					{
						string rootKey9 = pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(1162463697 ^ 1162432423);
						string subKey9 = pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(-1395546296 ^ -1395580912);
						pe0XvdwNDnqlff5bFa.vC7thh5Saq4mD3If4x1.RXpJi9WTiO().It4JAmlcNh(rootKey9 + subKey9 + YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.hSjgDM5Lv6FNuN4npos.pt2MIu5GKR(YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.vAApUDyy3p(pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.dyxYmRhnZL.FDiMWGVvrT())), false);
					}
					catch
					{
					}
					try
					{
						// This removes the directory that GetRequestCode creates. Directory.Delete
						// without the recursive flag fails on a non-empty directory, and that
						// failure is ignored.
						string trialMarkerName = YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.hSjgDM5Lv6FNuN4npos.pt2MIu5GKR(YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.K3B5QSeIWL(pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(unchecked(-(-698278515)) ^ 698248863) + YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.vAApUDyy3p(pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.dyxYmRhnZL.FDiMWGVvrT())));
						Directory.Delete(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(-693070532 << 1 ^ -1386107684) + trialMarkerName);
					}
					catch
					{
					}
					// True once the machine matched and no marker was found, whether or not the
					// writes and removals succeeded.
					return true;
				}
				return false;
			}
			catch
			{
				return false;
			}
		}
		/// <summary>
		/// The ToString result is discarded. A null field throws here, before puUVpkX9aT runs.
		/// </summary>
		internal static void RunCheck(byte[] data)
		{
			pe0XvdwNDnqlff5bFa.UIMRIualHVH.ToString();
			new pe0XvdwNDnqlff5bFa().puUVpkX9aT(data);
		}
		/// <summary>
		/// Before returning the code, this writes two entries and creates a directory under the
		/// common application data folder. ApplyResetKey removes those three after a successful
		/// reset. The result stays empty if encoding fails, while an exception from CQEMADSKJ6
		/// reaches the caller.
		/// </summary>
		internal static string GetRequestCode()
		{
			string result = "";
			YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.hSjgDM5Lv6FNuN4npos.CQEMADSKJ6();
			try
			{
				try
				{
					string rootKey1 = pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(1007773645 ^ 1007804651);
					string subKey1 = pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(-706740603 ^ -706774563);
					pe0XvdwNDnqlff5bFa.vC7thh5Saq4mD3If4x1.l5KJ12gHY8().TuBJfOQsBG(rootKey1 + subKey1 + YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.vAApUDyy3p(pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.dyxYmRhnZL.FDiMWGVvrT()));
				}
				catch
				{
				}
				try
				{
					string rootKey2 = pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(373717013 ^ 373751395);
					string subKey2 = pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(166670571 >> 1 ^ 83304237);
					pe0XvdwNDnqlff5bFa.vC7thh5Saq4mD3If4x1.RXpJi9WTiO().TuBJfOQsBG(rootKey2 + subKey2 + YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.hSjgDM5Lv6FNuN4npos.pt2MIu5GKR(YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.vAApUDyy3p(pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.dyxYmRhnZL.FDiMWGVvrT())));
				}
				catch
				{
				}
				try
				{
					string trialMarkerName = YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.hSjgDM5Lv6FNuN4npos.pt2MIu5GKR(YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.K3B5QSeIWL(pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(105082306 ^ 105111854) + YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.vAApUDyy3p(pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.dyxYmRhnZL.FDiMWGVvrT())));
					Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(~-1386809184 ^ 1386840571) + trialMarkerName);
				}
				catch
				{
				}
				try
				{
					// The code encodes the same gvxkTeRukq identifier that ApplyResetKey computes
					// as machineId7, using vRfpJr2l53 under the same settings key as
					// IsMatchingCode.
					result = YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.vRfpJr2l53(YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.EXwH7c5Va8uY76I7DLF.gvxkTeRukq(pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.g4AUYgYquo, pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.tf2UXMXwsx, pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.dSoUs3s1f7, pe0XvdwNDnqlff5bFa.YKZVMmo0Xp.EWtUeWId1A), YKZVMmo0Xp.dyxYmRhnZL.FDiMWGVvrT());
				}
				catch
				{
				}
			}
			catch
			{
			}
			return result;
		}
	}
}
