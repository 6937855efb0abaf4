/*
 * Checks after setup whether the registry shows a finished, current install of the running
 * program. VerifyRegistryUpToDate chains its tests so that each runs only if the earlier ones
 * passed, then checks every folder path. The static constructor must set the logger and version
 * before any member reads them.
 */
using ZenriVel.DotNetShared;
using ZenriVel.DotNetShared.AceSupport.Models;
using ZenriVel.DotNetShared.Helpers;
using ZenriVel.DotNetShared.ZzDead;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel.Design;
using System.IO;
using System.Windows.Forms;

namespace ZenriVel.CommonControls.PostInstall
{
    public static class PostInstall
    {

        /// <summary>
        /// A missing registry value reads as false, so a machine with no install data fails the
        /// check.
        /// </summary>
        public static bool IsInstalled => RALLEREXRegistry.GetBooleanValue(RALLEREXRegistry.SharedKeyName, SharedMaestroKeys.AppInstallComplete, false);

        public static int InstalledVersion => RALLEREXRegistry.GetIntegerValue(RALLEREXRegistry.SharedKeyName, SharedMaestroKeys.InstallVersion, 0);

        public static Version AppVersion => version;

        /// <summary>
        /// Joins Major, Minor and Build with dots and skips the Revision component.
        /// </summary>
        public static string AppVersionPublic => AppVersion.Major.ToString() + "." + AppVersion.Minor.ToString() + "." + AppVersion.Build.ToString();

        static PostInstall()
        {
            logger = Global.LogFactory.CreateLogger(nameof(PostInstall));
            version = new Version("1.24.0");
        }


        public static bool VerifyRegistryUpToDate(bool checkPathsExist)
        {
            logger.LogInformation("Verifying registry is up to date");
            bool ret = IsInstalled && InstalledVersion >= 59;		//is set to true/complete	//is version 59 or newer

            if (ret)
            {
                var reg = Global.ElsaRallerex.GetDirectory(PathIds.AppInstall);
                var bin = AppContext.BaseDirectory;
                // Compares the install folder in the registry with the folder the running program
                // was loaded from, so a copy started from elsewhere fails.
                ret = FileUtils.PathsMatch(reg, bin);
            }


            if (ret)
                ret = Global.Settings.TelemetryOption != TelemetryOptions.Uninitialized;

           
            // This loop runs even after an earlier failure, so every path is still read and
            // checked. When checkPathsExist is false, only a null or empty path makes the result
            // false.
            foreach (PathIds value in Enum.GetValues(typeof(PathIds)))
            {
                var path = Global.ElsaRallerex.GetDirectory(value);
                if (string.IsNullOrEmpty(path))
                    ret = false;
                else if (checkPathsExist && !Directory.Exists(path))
                    ret = false;
            }
            
            logger.LogInformation("Verified registry upToDate");
            return ret;
        }
        private static readonly Microsoft.Extensions.Logging.ILogger logger;

        private static readonly Version version;
    }
}
