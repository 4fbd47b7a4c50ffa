using Microsoft.Win32;
using System;

namespace TaltaRen
{
    /// <summary>
    /// Tells the Windows version and edition that the process runs on.
    /// </summary>
    public static class HSOSVersionHelper
    {
        private static readonly string PRODUCT_OPTIONS_KEY = @"SYSTEM\CurrentControlSet\Control\ProductOptions";
        private static readonly string PRODUCT_TYPE = "ProductType";
        private static readonly string WORKSTATION_PRODUCT_TYPE = "WinNT";

        /// <summary>
        /// Determines whether the OS is Windows 8 (NT 6.2) or later.
        /// </summary>
        /// <returns><c>true</c> on Windows 8 or later, <c>false</c> otherwise.</returns>
        public static bool IsWindows8OrGreater()
        {
            OperatingSystem os = Environment.OSVersion;
            return os.Platform == PlatformID.Win32NT && os.Version >= new Version(6, 2);
        }

        /// <summary>
        /// Determines whether the OS is a server edition: the registry's ProductType is there and
        /// is not the one of a workstation (WinNT).
        /// </summary>
        /// <returns><c>true</c> on a server edition, <c>false</c> otherwise.</returns>
        public static bool IsWindowsServer()
        {
            object productType = null;
            CommonReturnCode ret = RegistryUtilities.GetRegistryValue(RegistryHive.LocalMachine, PRODUCT_OPTIONS_KEY, PRODUCT_TYPE, RegistryView.Default, out productType);
            return ret == CommonReturnCode.SUCCESS && !WORKSTATION_PRODUCT_TYPE.Equals(productType);
        }
    }
}
