/*
 * Checks a license, given either as raw bytes or as a file in a folder, against a template and,
 * when the license asks for it, against values taken from this machine. ValidateLicenseData parses
 * bytes it is handed. ValidateLicenseFiles reads one named file or walks a directory search. Both
 * then run the same sequence: key comparison, an optional comparison of E5NUGSI3Ou with nine
 * computed values, an optional device-list comparison, then storing the license. Acceptance calls
 * K97s7soibj on the license already held in QjGRILn56sF and replaces it. The nine computed values
 * live in shared fields and are rewritten on every attempt that reaches the hardware step,
 * including attempts that are then rejected.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace CommonControls.Licensing
{
    internal partial class DynamicLicenseProvider : System.ComponentModel.LicenseProvider
    {
        /// <summary>
        /// Returns true, and keeps the parsed license, only when every check passes. Any exception
        /// from parsing or comparing is caught at the end and reported as false, and QjGRILn56sF
        /// and PSFRIzfoC5N are then left as they were.
        /// </summary>
        private bool ValidateLicenseData(YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.rAe2fH5P0oeYMUHp9qr template, byte[] licenseData)
        {
            YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.rAe2fH5P0oeYMUHp9qr license;
            bool keyMatches;

            try
            {
                // A new object is parsed on each call, so a rejected attempt never disturbs the
                // license already stored in QjGRILn56sF.
                license = new YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.rAe2fH5P0oeYMUHp9qr();
                license.ddysZwvG1U(licenseData, template.KBFsEwUThj, template);
                // keyMatches starts true and can only be cleared. The loop compares every element
                // without breaking early, and it runs over the parsed license's array length, not
                // the template's.
                keyMatches = true;
                for (int index = 0; index < license.dyxYmRhnZL.FDiMWGVvrT().Length; index++)
                {
                    if (license.dyxYmRhnZL.FDiMWGVvrT()[index] != template.dyxYmRhnZL.FDiMWGVvrT()[index])
                    {
                        keyMatches = false;
                    }
                }

                // A key shorter than 32 elements is rejected even if every element matched. For
                // example, a 16-element key equal to the template's first 16 elements still ends
                // with keyMatches false.
                if (license.dyxYmRhnZL.FDiMWGVvrT().Length < 32)
                {
                    keyMatches = false;
                }

                // A key mismatch calls K97s7soibj on the new object and returns false without
                // touching HardwareNotMatched, so that flag keeps whatever an earlier attempt left
                // in it.
                if (! keyMatches)
                {
                    license.K97s7soibj();
                    return false;
                }

                // When FawUroQ8LU is false, none of the machine checks run and control falls
                // through to storing the license at the end of the try block.
                if (license.FawUroQ8LU)
                {
                    // HardwareNotMatched is cleared here and set back to true only on the
                    // E5NUGSI3Ou failures below. The device-list failures further down return
                    // false with it still false.
                    License.Status.HardwareNotMatched = false;
                    // Seven of these values are computed from the license's g4AUYgYquo,
                    // tf2UXMXwsx, dSoUs3s1f7 and EWtUeWId1A, and two take no arguments. All nine
                    // are written to fields, so they change even when this attempt is rejected
                    // later.
                    nqaRIyZLxNV = YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.EXwH7c5Va8uY76I7DLF.CTCkhHNNvs();
                    MiURIW6aoRc = YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.EXwH7c5Va8uY76I7DLF.uIOhlZCAWD(license.g4AUYgYquo, license.tf2UXMXwsx, license.dSoUs3s1f7, license.EWtUeWId1A);
                    KdqRIpgnbrw = YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.EXwH7c5Va8uY76I7DLF.E2Nhz2a86N(license.g4AUYgYquo, license.tf2UXMXwsx, license.dSoUs3s1f7, license.EWtUeWId1A);
                    DW4RIEjim11 = YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.EXwH7c5Va8uY76I7DLF.iQOka8M45h(license.g4AUYgYquo, license.tf2UXMXwsx, license.dSoUs3s1f7, license.EWtUeWId1A);
                    P7ARI1LpxIR = YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.EXwH7c5Va8uY76I7DLF.xFsk5gRsdt(license.g4AUYgYquo, license.tf2UXMXwsx, license.dSoUs3s1f7, license.EWtUeWId1A);
                    GtmRIoKZtq6 = YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.EXwH7c5Va8uY76I7DLF.HgBkVTSK9i(license.g4AUYgYquo, license.tf2UXMXwsx, license.dSoUs3s1f7, license.EWtUeWId1A);
                    IQBRIJBDZfF = YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.EXwH7c5Va8uY76I7DLF.gvxkTeRukq(license.g4AUYgYquo, license.tf2UXMXwsx, license.dSoUs3s1f7, license.EWtUeWId1A);
                    xd5RI4uGep9 = YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.EXwH7c5Va8uY76I7DLF.BkCkp8vkgy(license.g4AUYgYquo, license.tf2UXMXwsx, license.dSoUs3s1f7, license.EWtUeWId1A);
                    vagRIUUuUYP = YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.EXwH7c5Va8uY76I7DLF.QCnhEX4PJX();
                    // If the last value equals the fixed string returned by zLr1vgYN9, it is
                    // replaced by IQBRIJBDZfF. That slot then repeats the IQBRIJBDZfF comparison
                    // and can never match the fixed string itself.
                    if (vagRIUUuUYP == pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(1606934006 ^ 721216873 ^ 1966825803))
                    {
                        vagRIUUuUYP = IQBRIJBDZfF;
                    }

                    // With no RojUyJfY7a, the license can pass only through E5NUGSI3Ou. Every path
                    // inside this block returns, so the code after it always sees a non-null
                    // RojUyJfY7a.
                    if (license.RojUyJfY7a == null)
                    {
                        // An empty E5NUGSI3Ou leaves nothing to compare against, which is why the
                        // else branch rejects it as a hardware mismatch.
                        if (license.E5NUGSI3Ou.Length > 0)
                        {
                            // Passes if zLjkcJNZQT accepts E5NUGSI3Ou with the four license
                            // values, or if the string form of E5NUGSI3Ou equals the string form
                            // of any of the nine values. The || operands stop at the first true
                            // one. String == is ordinal and case-sensitive, so a value that
                            // differs only in letter case does not match.
                            if ( YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.EXwH7c5Va8uY76I7DLF.zLjkcJNZQT(license.E5NUGSI3Ou, license.g4AUYgYquo, license.tf2UXMXwsx, license.dSoUs3s1f7, license.EWtUeWId1A) ||
                                 nqaRIyZLxNV.ToString() == license.E5NUGSI3Ou.ToString() ||
                                 MiURIW6aoRc.ToString() == license.E5NUGSI3Ou.ToString() ||
                                 KdqRIpgnbrw.ToString() == license.E5NUGSI3Ou.ToString() ||
                                 DW4RIEjim11.ToString() == license.E5NUGSI3Ou.ToString() ||
                                 P7ARI1LpxIR.ToString() == license.E5NUGSI3Ou.ToString() ||
                                 GtmRIoKZtq6.ToString() == license.E5NUGSI3Ou.ToString() ||
                                 IQBRIJBDZfF.ToString() == license.E5NUGSI3Ou.ToString() ||
                                 xd5RI4uGep9.ToString() == license.E5NUGSI3Ou.ToString() ||
                                 vagRIUUuUYP.ToString() == license.E5NUGSI3Ou.ToString()
                                )
                            {
                                // The license held so far gets K97s7soibj before it is
                                // overwritten, so only one license is ever kept in QjGRILn56sF.
                                if (QjGRILn56sF != null)
                                {
                                    QjGRILn56sF.K97s7soibj();
                                }
                                QjGRILn56sF = license;

                                try
                                {
                                    // This stores a reference to the caller's array, not a copy,
                                    // so later changes the caller makes to licenseData are visible
                                    // through PSFRIzfoC5N. The empty catch means the method
                                    // returns true regardless.
                                    PSFRIzfoC5N = licenseData;
                                }
                                catch
                                {
                                }

                                return true;
                            }
                            else
                            {
                                // The new license is released and HardwareNotMatched is raised so
                                // callers can tell this failure apart from a key mismatch.
                                License.Status.HardwareNotMatched = true;
                                license.K97s7soibj();
                                return false;
                            }
                        }
                        else
                        {
                            // RojUyJfY7a is null and E5NUGSI3Ou is empty, so this license cannot
                            // be tied to the machine in any way and is refused.
                            License.Status.HardwareNotMatched = true;
                            license.K97s7soibj();
                            return false;
                        }
                    }

                    // With RojUyJfY7a present, a non-empty E5NUGSI3Ou takes precedence. The same
                    // ten-way test decides on its own, and the device list is never examined.
                    if (license.E5NUGSI3Ou.Length > 0)
                    {
                        if (YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.EXwH7c5Va8uY76I7DLF.zLjkcJNZQT(license.E5NUGSI3Ou, license.g4AUYgYquo, license.tf2UXMXwsx, license.dSoUs3s1f7, license.EWtUeWId1A) ||
                            nqaRIyZLxNV.ToString() == license.E5NUGSI3Ou.ToString() ||
                            MiURIW6aoRc.ToString() == license.E5NUGSI3Ou.ToString() ||
                            KdqRIpgnbrw.ToString() == license.E5NUGSI3Ou.ToString() ||
                            DW4RIEjim11.ToString() == license.E5NUGSI3Ou.ToString() ||
                            P7ARI1LpxIR.ToString() == license.E5NUGSI3Ou.ToString() ||
                            GtmRIoKZtq6.ToString() == license.E5NUGSI3Ou.ToString() ||
                            IQBRIJBDZfF.ToString() == license.E5NUGSI3Ou.ToString() ||
                            xd5RI4uGep9.ToString() == license.E5NUGSI3Ou.ToString() ||
                            vagRIUUuUYP.ToString() == license.E5NUGSI3Ou.ToString()
                           )
                        {
                            if (QjGRILn56sF != null)
                            {
                                QjGRILn56sF.K97s7soibj();
                            }
                            QjGRILn56sF = license;

                            try
                            {
                                PSFRIzfoC5N = licenseData;
                            }
                            catch
                            {
                            }

                            return true;
                        }
                        else
                        {
                            License.Status.HardwareNotMatched = true;
                            license.K97s7soibj();
                            return false;
                        }
                    }

                    // Reached only when RojUyJfY7a is non-null and E5NUGSI3Ou is empty. The list
                    // returned by KrHpMZCI16 is compared with the licensed list position by
                    // position.
                    YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.xms6VJ5bKa1FKRfnkap localHardware = YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.KrHpMZCI16();

                    // Lists of different sizes are rejected before any indexing, so the lookups by
                    // deviceIndex below never run past the end of the licensed list.
                    if (localHardware.FtVMRMKAh4().Count != license.RojUyJfY7a.FtVMRMKAh4().Count)
                    {
                        license.K97s7soibj();
                        return false;
                    }

                    // The match depends on order. Local [A, B] against licensed [B, A] fails at
                    // index 0 even though both lists hold the same devices.
                    for (int deviceIndex = 0; deviceIndex < localHardware.FtVMRMKAh4().Count; deviceIndex++)
                    {
                        YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.YUpOlK5IyShyTDPLH7b localDevice;
                        YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.YUpOlK5IyShyTDPLH7b licensedDevice;

                        localDevice = localHardware.FtVMRMKAh4().u7xXiuEA1D(deviceIndex);
                        licensedDevice = license.RojUyJfY7a.FtVMRMKAh4().u7xXiuEA1D(deviceIndex);

                        // Each pair must report the same t9cX6NDo3d count before names are
                        // compared. That count also bounds the property loop, so both sides are
                        // indexed within the same range.
                        if (localDevice.t9cX6NDo3d() != licensedDevice.t9cX6NDo3d())
                        {
                            license.K97s7soibj();
                            return false;
                        }

                        // Both names are trimmed first, so "X " and "X" compare equal, but letter
                        // case still has to match.
                        if (localDevice.Name.Trim().ToString() != licensedDevice.Name.Trim().ToString())
                        {
                            license.K97s7soibj();
                            return false;
                        }

                        for (int propertyIndex = 0; propertyIndex < localDevice.t9cX6NDo3d(); propertyIndex++)
                        {
                            // A property is skipped when either side is null, so a null on one
                            // side against a value on the other counts as agreement. Only two
                            // non-null values are compared, and only after trimming.
                            if (localDevice.MylXWO7sAv(propertyIndex).tRKMzEVo83() != null && licensedDevice.MylXWO7sAv(propertyIndex).tRKMzEVo83() != null)
                            {
                                if (localDevice.MylXWO7sAv(propertyIndex).tRKMzEVo83().Trim().ToString() != licensedDevice.MylXWO7sAv(propertyIndex).tRKMzEVo83().Trim().ToString())
                                {
                                    license.K97s7soibj();
                                    return false;
                                }
                            }
                        }
                    }
                }

                // Reached when FawUroQ8LU is false, or when the device list matched in full.
                if (QjGRILn56sF != null)   // free up the previous object...
                {
                    QjGRILn56sF.K97s7soibj();
                }
                QjGRILn56sF = license;

                try
                {
                    // As in the branches above, the empty catch keeps a successful result even if
                    // this assignment fails.
                    PSFRIzfoC5N = licenseData;
                }
                catch
                {
                }

                return true;
            }
            catch (System.Exception )
            {
                // Any exception raised above, whether in parsing, computing values or comparing,
                // becomes false here. K97s7soibj is not called on this path.
                return false;
            }
        }

        /// <summary>
        /// Loads the license from disk instead of from bytes: a single file when EDGYCNGoEb names
        /// one, otherwise the results of a directory search. The checks after loading match
        /// ValidateLicenseData, but PSFRIzfoC5N is filled from the file through DlSRIdwZaq9.
        /// </summary>
        private bool ValidateLicenseFiles(YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.rAe2fH5P0oeYMUHp9qr template, string folder)
        {
            YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.rAe2fH5P0oeYMUHp9qr license;
            bool keyMatches;

            // The single-file branch runs only when EDGYCNGoEb is non-empty and does not contain
            // the fixed string from zLr1vgYN9. An empty name, or a name that contains that string,
            // goes to the directory search in the else branch.
            if (template.EDGYCNGoEb.Length > 0 && template.EDGYCNGoEb.IndexOf(pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(-1395546296 ^ -1395578250)) < 0)
            {
                // The path is folder, then a fixed string, then the name. If the file is missing,
                // the method returns false without parsing anything and without changing
                // HardwareNotMatched.
                if (File.Exists(folder + pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(-458256786 ^ -458254314) + template.EDGYCNGoEb))
                {
                    try
                    {
                        license = new YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.rAe2fH5P0oeYMUHp9qr();
                        // jVwsje91wy receives the built path plus the same key and template
                        // arguments that ddysZwvG1U receives in ValidateLicenseData. A read or
                        // parse failure lands in the catch near the end of this branch.
                        license.jVwsje91wy(folder + pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(-1458677956 ^ -1458683580) + template.EDGYCNGoEb, template.KBFsEwUThj, template);
                        keyMatches = true;
                        // Same key rule as for byte input: every element is compared, and a key
                        // shorter than 32 elements fails.
                        for (int index = 0; index < license.dyxYmRhnZL.FDiMWGVvrT().Length; index++)
                        {
                            if (license.dyxYmRhnZL.FDiMWGVvrT()[index] != template.dyxYmRhnZL.FDiMWGVvrT()[index])
                            {
                                keyMatches = false;
                            }
                        }

                        if (license.dyxYmRhnZL.FDiMWGVvrT().Length < 32)
                        {
                            keyMatches = false;
                        }

                        // The parsed object is released before returning false. No other file is
                        // tried in this branch.
                        if (!keyMatches)
                        {
                            license.K97s7soibj();
                            return false;
                        }

                        // When FawUroQ8LU is false, the first license that passes the key check is
                        // stored straight away.
                        if (license.FawUroQ8LU)
                        {
                            // The flag is reset and the nine field values are recomputed for this
                            // file, exactly as in ValidateLicenseData.
                            License.Status.HardwareNotMatched = false;
                            nqaRIyZLxNV = YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.EXwH7c5Va8uY76I7DLF.CTCkhHNNvs();
                            MiURIW6aoRc = YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.EXwH7c5Va8uY76I7DLF.uIOhlZCAWD(license.g4AUYgYquo, license.tf2UXMXwsx, license.dSoUs3s1f7, license.EWtUeWId1A);
                            KdqRIpgnbrw = YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.EXwH7c5Va8uY76I7DLF.E2Nhz2a86N(license.g4AUYgYquo, license.tf2UXMXwsx, license.dSoUs3s1f7, license.EWtUeWId1A);
                            DW4RIEjim11 = YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.EXwH7c5Va8uY76I7DLF.iQOka8M45h(license.g4AUYgYquo, license.tf2UXMXwsx, license.dSoUs3s1f7, license.EWtUeWId1A);
                            P7ARI1LpxIR = YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.EXwH7c5Va8uY76I7DLF.xFsk5gRsdt(license.g4AUYgYquo, license.tf2UXMXwsx, license.dSoUs3s1f7, license.EWtUeWId1A);
                            GtmRIoKZtq6 = YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.EXwH7c5Va8uY76I7DLF.HgBkVTSK9i(license.g4AUYgYquo, license.tf2UXMXwsx, license.dSoUs3s1f7, license.EWtUeWId1A);
                            IQBRIJBDZfF = YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.EXwH7c5Va8uY76I7DLF.gvxkTeRukq(license.g4AUYgYquo, license.tf2UXMXwsx, license.dSoUs3s1f7, license.EWtUeWId1A);
                            xd5RI4uGep9 = YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.EXwH7c5Va8uY76I7DLF.BkCkp8vkgy(license.g4AUYgYquo, license.tf2UXMXwsx, license.dSoUs3s1f7, license.EWtUeWId1A);
                            vagRIUUuUYP = YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.EXwH7c5Va8uY76I7DLF.QCnhEX4PJX();
                            // Same substitution as before: a last value equal to the fixed string
                            // falls back to IQBRIJBDZfF.
                            if (vagRIUUuUYP == pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(-344389601 ^ -344370741))
                            {
                                vagRIUUuUYP = IQBRIJBDZfF;
                            }

                            // Without RojUyJfY7a, only the E5NUGSI3Ou test can pass the license.
                            // Every outcome in this block returns.
                            if (license.RojUyJfY7a == null)
                            {
                                if (license.E5NUGSI3Ou.Length > 0)
                                {
                                    if (YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.EXwH7c5Va8uY76I7DLF.zLjkcJNZQT(license.E5NUGSI3Ou, license.g4AUYgYquo, license.tf2UXMXwsx, license.dSoUs3s1f7, license.EWtUeWId1A) ||
                                        nqaRIyZLxNV.ToString() == license.E5NUGSI3Ou.ToString() ||
                                        MiURIW6aoRc.ToString() == license.E5NUGSI3Ou.ToString() ||
                                        KdqRIpgnbrw.ToString() == license.E5NUGSI3Ou.ToString() ||
                                        DW4RIEjim11.ToString() == license.E5NUGSI3Ou.ToString() ||
                                        P7ARI1LpxIR.ToString() == license.E5NUGSI3Ou.ToString() ||
                                        GtmRIoKZtq6.ToString() == license.E5NUGSI3Ou.ToString() ||
                                        IQBRIJBDZfF.ToString() == license.E5NUGSI3Ou.ToString() ||
                                        xd5RI4uGep9.ToString() == license.E5NUGSI3Ou.ToString() ||
                                        vagRIUUuUYP.ToString() == license.E5NUGSI3Ou.ToString()
                                       )
                                    {
                                        if (QjGRILn56sF != null)
                                        {
                                            QjGRILn56sF.K97s7soibj();
                                        }
                                        QjGRILn56sF = license;

                                        try
                                        {
                                            // PSFRIzfoC5N is read again from the same path by
                                            // DlSRIdwZaq9. If that throws, the empty catch keeps
                                            // the true result and PSFRIzfoC5N keeps its previous
                                            // value.
                                            PSFRIzfoC5N = DlSRIdwZaq9(folder + pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(-1569123336 ^ -1569127040) + template.EDGYCNGoEb);
                                        }
                                        catch
                                        {
                                        }

                                        return true;
                                    }
                                    else
                                    {
                                        License.Status.HardwareNotMatched = true;
                                        license.K97s7soibj();
                                        return false;
                                    }
                                }
                                else
                                {
                                    // An empty E5NUGSI3Ou with no RojUyJfY7a is refused as a
                                    // hardware mismatch.
                                    License.Status.HardwareNotMatched = true;
                                    license.K97s7soibj();
                                    return false;
                                }
                            }

                            // A non-empty E5NUGSI3Ou decides on its own here too, before the
                            // device list is considered.
                            if (license.E5NUGSI3Ou.Length > 0)
                            {
                                if (YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.EXwH7c5Va8uY76I7DLF.zLjkcJNZQT(license.E5NUGSI3Ou, license.g4AUYgYquo, license.tf2UXMXwsx, license.dSoUs3s1f7, license.EWtUeWId1A) ||
                                    nqaRIyZLxNV.ToString() == license.E5NUGSI3Ou.ToString() ||
                                    MiURIW6aoRc.ToString() == license.E5NUGSI3Ou.ToString() ||
                                    KdqRIpgnbrw.ToString() == license.E5NUGSI3Ou.ToString() ||
                                    DW4RIEjim11.ToString() == license.E5NUGSI3Ou.ToString() ||
                                    P7ARI1LpxIR.ToString() == license.E5NUGSI3Ou.ToString() ||
                                    GtmRIoKZtq6.ToString() == license.E5NUGSI3Ou.ToString() ||
                                    IQBRIJBDZfF.ToString() == license.E5NUGSI3Ou.ToString() ||
                                    xd5RI4uGep9.ToString() == license.E5NUGSI3Ou.ToString() ||
                                    vagRIUUuUYP.ToString() == license.E5NUGSI3Ou.ToString()
                                   )
                                {
                                    if (QjGRILn56sF != null)
                                    {
                                        QjGRILn56sF.K97s7soibj();
                                    }
                                    QjGRILn56sF = license;
                                    try
                                    {
                                        PSFRIzfoC5N = DlSRIdwZaq9(folder + pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(-662184160 ^ -662189736) + template.EDGYCNGoEb);
                                    }
                                    catch
                                    {
                                    }

                                    return true;
                                }
                                else
                                {
                                    License.Status.HardwareNotMatched = true;
                                    license.K97s7soibj();
                                    return false;
                                }
                            }

                            // Device-list comparison follows the same rules as above: equal
                            // counts, same order, trimmed names, and null properties skipped.
                            YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.xms6VJ5bKa1FKRfnkap localHardware = YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.KrHpMZCI16();

                            // A size difference rejects the license before any device is looked
                            // up.
                            if (localHardware.FtVMRMKAh4().Count != license.RojUyJfY7a.FtVMRMKAh4().Count)
                            {
                                license.K97s7soibj();
                                return false;
                            }

                            for (int deviceIndex = 0; deviceIndex < localHardware.FtVMRMKAh4().Count; deviceIndex++)
                            {
                                YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.YUpOlK5IyShyTDPLH7b localDevice;
                                YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.YUpOlK5IyShyTDPLH7b licensedDevice;

                                localDevice = localHardware.FtVMRMKAh4().u7xXiuEA1D(deviceIndex);
                                licensedDevice = license.RojUyJfY7a.FtVMRMKAh4().u7xXiuEA1D(deviceIndex);

                                if (localDevice.t9cX6NDo3d() != licensedDevice.t9cX6NDo3d())
                                {
                                    license.K97s7soibj();
                                    return false;
                                }

                                if (localDevice.Name.Trim().ToString() != licensedDevice.Name.Trim().ToString())
                                {
                                    license.K97s7soibj();
                                    return false;
                                }

                                for (int propertyIndex = 0; propertyIndex < localDevice.t9cX6NDo3d(); propertyIndex++)
                                {
                                    if (localDevice.MylXWO7sAv(propertyIndex).tRKMzEVo83() != null && licensedDevice.MylXWO7sAv(propertyIndex).tRKMzEVo83() != null)
                                    {
                                        // Both property values are trimmed before comparison, and
                                        // case must match.
                                        if (localDevice.MylXWO7sAv(propertyIndex).tRKMzEVo83().Trim().ToString() != licensedDevice.MylXWO7sAv(propertyIndex).tRKMzEVo83().Trim().ToString())
                                        {
                                            license.K97s7soibj();
                                            return false;
                                        }
                                    }
                                }
                            }
                        }

                        // Reached when FawUroQ8LU is false, or when every check above matched.
                        if (QjGRILn56sF != null)   // free up the previous object...
                        {
                            QjGRILn56sF.K97s7soibj();
                        }
                        QjGRILn56sF = license;

                        try
                        {
                            // The path is built the same way as the one checked by File.Exists, so
                            // this reads the file that was just parsed.
                            PSFRIzfoC5N = DlSRIdwZaq9(folder + pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(unchecked(1856926606 + 339822610) ^ -2098221608) + template.EDGYCNGoEb);
                        }
                        catch
                        {
                        }

                        return true;
                    }
                    catch
                    {
                        // Any exception while loading or comparing ends the single-file attempt
                        // with false. There is no fallback to a directory search.
                        return false;
                    }
                }
                else
                {
                    // The named file does not exist, so there is nothing to load.
                    return false;
                }
            }
            else
            {
                // The default pattern comes from zLr1vgYN9 and is replaced by EDGYCNGoEb whenever
                // that is non-empty. A name containing the fixed string tested above is therefore
                // used here as a search pattern.
                String searchPattern = pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(-999560382 ^ -999594490);
                if (template.EDGYCNGoEb.Length > 0)
                {
                    searchPattern = template.EDGYCNGoEb;
                }
                // Directory.GetFiles sits outside any try block, so a missing or invalid folder
                // throws to the caller instead of returning false. If no files match, the loop
                // does not run and the method returns false.
                String[] files = Directory.GetFiles(folder, searchPattern);

                // Files are tried in the order GetFiles returns them. For example, with files a, b
                // and c: if a throws while loading and b has a short key, both are skipped. If c
                // then passes the key check but its device list differs, the method returns false
                // and later files are never read.
                for (int fileIndex = 0; fileIndex < files.Length; fileIndex++)
                {
                    try
                    {
                        YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.rAe2fH5P0oeYMUHp9qr candidate = new YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.rAe2fH5P0oeYMUHp9qr();
                        // Each candidate is a new object, so a skipped file never affects
                        // QjGRILn56sF.
                        candidate.jVwsje91wy(files[fileIndex], template.KBFsEwUThj, template);
                        bool candidateKeyMatches = true;
                        // Equal elements are tested as in the other methods. The operand order is
                        // reversed, but the result is the same.
                        for (int index = 0; index < candidate.dyxYmRhnZL.FDiMWGVvrT().Length; index++)
                        {
                            if (template.dyxYmRhnZL.FDiMWGVvrT()[index] != candidate.dyxYmRhnZL.FDiMWGVvrT()[index])
                            {
                                candidateKeyMatches = false;
                            }
                        }

                        if (candidate.dyxYmRhnZL.FDiMWGVvrT().Length < 32)
                        {
                            candidateKeyMatches = false;
                        }

                        // Only a key failure or an exception moves on to the next file. Every
                        // hardware failure below returns false at once.
                        if (candidateKeyMatches == false)
                        {
                            candidate.K97s7soibj();
                            continue;
                        }

                        // Without FawUroQ8LU, the first key-matching file is accepted.
                        if (candidate.FawUroQ8LU)
                        {
                            // HardwareNotMatched is reset for each candidate that reaches this
                            // point, so its final value reflects the last candidate checked.
                            License.Status.HardwareNotMatched = false;
                            nqaRIyZLxNV = YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.EXwH7c5Va8uY76I7DLF.CTCkhHNNvs();
                            MiURIW6aoRc = YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.EXwH7c5Va8uY76I7DLF.uIOhlZCAWD(candidate.g4AUYgYquo, candidate.tf2UXMXwsx, candidate.dSoUs3s1f7, candidate.EWtUeWId1A);
                            KdqRIpgnbrw = YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.EXwH7c5Va8uY76I7DLF.E2Nhz2a86N(candidate.g4AUYgYquo, candidate.tf2UXMXwsx, candidate.dSoUs3s1f7, candidate.EWtUeWId1A);
                            DW4RIEjim11 = YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.EXwH7c5Va8uY76I7DLF.iQOka8M45h(candidate.g4AUYgYquo, candidate.tf2UXMXwsx, candidate.dSoUs3s1f7, candidate.EWtUeWId1A);
                            P7ARI1LpxIR = YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.EXwH7c5Va8uY76I7DLF.xFsk5gRsdt(candidate.g4AUYgYquo, candidate.tf2UXMXwsx, candidate.dSoUs3s1f7, candidate.EWtUeWId1A);
                            GtmRIoKZtq6 = YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.EXwH7c5Va8uY76I7DLF.HgBkVTSK9i(candidate.g4AUYgYquo, candidate.tf2UXMXwsx, candidate.dSoUs3s1f7, candidate.EWtUeWId1A);
                            IQBRIJBDZfF = YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.EXwH7c5Va8uY76I7DLF.gvxkTeRukq(candidate.g4AUYgYquo, candidate.tf2UXMXwsx, candidate.dSoUs3s1f7, candidate.EWtUeWId1A);
                            xd5RI4uGep9 = YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.EXwH7c5Va8uY76I7DLF.BkCkp8vkgy(candidate.g4AUYgYquo, candidate.tf2UXMXwsx, candidate.dSoUs3s1f7, candidate.EWtUeWId1A);
                            vagRIUUuUYP = YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.EXwH7c5Va8uY76I7DLF.QCnhEX4PJX();
                            // Same fallback of the last value to IQBRIJBDZfF when it equals the
                            // fixed string.
                            if (vagRIUUuUYP == pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(-702024547 ^ 578456475 ^ -195221806))
                            {
                                vagRIUUuUYP = IQBRIJBDZfF;
                            }

                            // Without RojUyJfY7a, acceptance depends only on the E5NUGSI3Ou test,
                            // and each branch here returns.
                            if (candidate.RojUyJfY7a == null)
                            {
                                if (candidate.E5NUGSI3Ou.Length > 0)
                                {
                                    if (YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.EXwH7c5Va8uY76I7DLF.zLjkcJNZQT(candidate.E5NUGSI3Ou, candidate.g4AUYgYquo, candidate.tf2UXMXwsx, candidate.dSoUs3s1f7, candidate.EWtUeWId1A) ||
                                        nqaRIyZLxNV.ToString() == candidate.E5NUGSI3Ou.ToString() ||
                                        MiURIW6aoRc.ToString() == candidate.E5NUGSI3Ou.ToString() ||
                                        KdqRIpgnbrw.ToString() == candidate.E5NUGSI3Ou.ToString() ||
                                        DW4RIEjim11.ToString() == candidate.E5NUGSI3Ou.ToString() ||
                                        P7ARI1LpxIR.ToString() == candidate.E5NUGSI3Ou.ToString() ||
                                        GtmRIoKZtq6.ToString() == candidate.E5NUGSI3Ou.ToString() ||
                                        IQBRIJBDZfF.ToString() == candidate.E5NUGSI3Ou.ToString() ||
                                        xd5RI4uGep9.ToString() == candidate.E5NUGSI3Ou.ToString() ||
                                        vagRIUUuUYP.ToString() == candidate.E5NUGSI3Ou.ToString()
                                       )
                                    {
                                        if (QjGRILn56sF != null)
                                        {
                                            QjGRILn56sF.K97s7soibj();
                                        }
                                        QjGRILn56sF = candidate;

                                        try
                                        {
                                            // PSFRIzfoC5N is read from the candidate's own path. A
                                            // failure here is ignored, and the candidate stays
                                            // accepted.
                                            PSFRIzfoC5N = DlSRIdwZaq9(files[fileIndex]);
                                        }
                                        catch
                                        {
                                        }
                                        return true;
                                    }
                                    else
                                    {
                                        License.Status.HardwareNotMatched = true;
                                        candidate.K97s7soibj();
                                        // A mismatch ends the whole search with false instead of
                                        // trying the next file.
                                        return false;
                                    }
                                }
                                else
                                {
                                    // An empty E5NUGSI3Ou with no RojUyJfY7a refuses this
                                    // candidate and stops the search.
                                    License.Status.HardwareNotMatched = true;
                                    candidate.K97s7soibj();
                                    return false;
                                }
                            }

                            // A non-empty E5NUGSI3Ou settles the candidate without looking at its
                            // device list.
                            if (candidate.E5NUGSI3Ou.Length > 0)
                            {
                                if (YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.EXwH7c5Va8uY76I7DLF.zLjkcJNZQT(candidate.E5NUGSI3Ou, candidate.g4AUYgYquo, candidate.tf2UXMXwsx, candidate.dSoUs3s1f7, candidate.EWtUeWId1A) ||
                                    nqaRIyZLxNV.ToString() == candidate.E5NUGSI3Ou.ToString() ||
                                    MiURIW6aoRc.ToString() == candidate.E5NUGSI3Ou.ToString() ||
                                    KdqRIpgnbrw.ToString() == candidate.E5NUGSI3Ou.ToString() ||
                                    DW4RIEjim11.ToString() == candidate.E5NUGSI3Ou.ToString() ||
                                    P7ARI1LpxIR.ToString() == candidate.E5NUGSI3Ou.ToString() ||
                                    GtmRIoKZtq6.ToString() == candidate.E5NUGSI3Ou.ToString() ||
                                    IQBRIJBDZfF.ToString() == candidate.E5NUGSI3Ou.ToString() ||
                                    xd5RI4uGep9.ToString() == candidate.E5NUGSI3Ou.ToString() ||
                                    vagRIUUuUYP.ToString() == candidate.E5NUGSI3Ou.ToString()
                                   )
                                {
                                    if (QjGRILn56sF != null)
                                    {
                                        QjGRILn56sF.K97s7soibj();
                                    }
                                    QjGRILn56sF = candidate;

                                    try
                                    {
                                        PSFRIzfoC5N = DlSRIdwZaq9(files[fileIndex]);
                                    }
                                    catch
                                    {
                                    }
                                    return true;
                                }
                                else
                                {
                                    License.Status.HardwareNotMatched = true;
                                    candidate.K97s7soibj();
                                    return false;
                                }
                            }

                            // Reached only when RojUyJfY7a is non-null and E5NUGSI3Ou is empty.
                            // The comparison is positional, as in the other methods.
                            YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.xms6VJ5bKa1FKRfnkap localHardware = YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.KrHpMZCI16();

                            // A size difference stops the search with false rather than moving to
                            // the next file.
                            if (localHardware.FtVMRMKAh4().Count != candidate.RojUyJfY7a.FtVMRMKAh4().Count)
                            {
                                candidate.K97s7soibj();
                                return false;
                            }

                            for (int deviceIndex = 0; deviceIndex < localHardware.FtVMRMKAh4().Count; deviceIndex++)
                            {
                                YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.YUpOlK5IyShyTDPLH7b localDevice = localHardware.FtVMRMKAh4().u7xXiuEA1D(deviceIndex);
                                YXl9yAJamfGHPZbo9a.Bk7K1MUwDxDokT5Ckd.YUpOlK5IyShyTDPLH7b licensedDevice = candidate.RojUyJfY7a.FtVMRMKAh4().u7xXiuEA1D(deviceIndex);

                                if (localDevice.t9cX6NDo3d() != licensedDevice.t9cX6NDo3d())
                                {
                                    candidate.K97s7soibj();
                                    return false;
                                }

                                // Trimmed, case-sensitive name comparison, as above.
                                if (localDevice.Name.Trim().ToString() != licensedDevice.Name.Trim().ToString())
                                {
                                    candidate.K97s7soibj();
                                    return false;
                                }

                                for (int propertyIndex = 0; propertyIndex < localDevice.t9cX6NDo3d(); propertyIndex++)
                                {
                                    // Properties that are null on either side are skipped.
                                    if (localDevice.MylXWO7sAv(propertyIndex).tRKMzEVo83() != null && licensedDevice.MylXWO7sAv(propertyIndex).tRKMzEVo83() != null)
                                    {
                                        if (localDevice.MylXWO7sAv(propertyIndex).tRKMzEVo83().Trim().ToString() != licensedDevice.MylXWO7sAv(propertyIndex).tRKMzEVo83().Trim().ToString())
                                        {
                                            candidate.K97s7soibj();
                                            return false;
                                        }
                                    }
                                }
                            }
                        }

                        // Reached when FawUroQ8LU is false, or when the device list matched in
                        // full.
                        if (QjGRILn56sF != null)   // free up the previous object...
                        {
                            QjGRILn56sF.K97s7soibj();
                        }
                        QjGRILn56sF = candidate;

                        try
                        {
                            PSFRIzfoC5N = DlSRIdwZaq9(files[fileIndex]);
                        }
                        catch
                        {
                        }
                        // The first candidate to reach this point wins, and no later files are
                        // examined.
                        return true;
                    }
                    catch
                    {
                        // An exception from any step for this file skips to the next one, unlike
                        // the single-file branch, where an exception returns false.
                        continue;
                    }
                }
                // Reached when the search found no files, or when every file was skipped by a key
                // failure or an exception.
                return false;
            }
        }
    }
}
