using Microsoft.Win32;
using System;
using System.Runtime.InteropServices;

namespace TaltaRen
{
    /// <summary>
    /// Reports whether the user works through Remote Desktop or a VMware VDI client. Every check
    /// swallows its own failures and answers false rather than throwing.
    /// </summary>
    public static class OSSessionDetection
    {
        [DllImport("user32.dll")]
        private static extern int GetSystemMetrics(int nIndex);

        [DllImport("kernel32")]
        public static extern bool ProcessIdToSessionId(int dwProcessId, out int pSessionId);

        private static readonly int SM_REMOTESESSION = 0x1000;
        private static readonly string TERMINAL_SERVER_KEY = @"SYSTEM\CurrentControlSet\Control\Terminal Server\";
        private static readonly string GLASS_SESSION_ID = "GlassSessionId";
        private static readonly string VDI_VENV = "Volatile Environment";
        private static readonly string VDI_VC_MACHINE_NAME = "ViewClient_Machine_Name";

        /// <summary>
        /// Determines whether the current session is remote.
        /// </summary> 
        /// <returns>
        ///     <c>true</c> if the current session is remote, <c>false</c> otherwise.
        /// </returns>
        public static bool IsCurrentSessionRemote()
        {
            bool sessionRemote = false;

            // Only systems older than Windows 8 that are not server editions use the
            // SM_REMOTESESSION metric. All other systems go to the registry checks below.
            if (!HSOSVersionHelper.IsWindows8OrGreater() && !HSOSVersionHelper.IsWindowsServer())
            {
                if (GetSystemMetrics(SM_REMOTESESSION) != 0)
                {
                    sessionRemote = true;
                }
            }
            else // API changes in Windows 8 and Windows 2012 
            {
                // Check session type by remote desktop
                if (IsRDPSession())
                {
                    sessionRemote = true;
                }
                // Check session type by VMWare VDI
                else if (IsVDISession())
                {
                    sessionRemote = true;
                }
            }

            return sessionRemote;
        }


        /// <summary>
        /// check is the current session is RDP session
        /// detect the RDP session in Windows 8 and Windows 2012 by registry
        /// </summary>
        /// <returns>True if the current session is RDP session</returns>
        public static bool IsRDPSession()
        {
            bool isRDPSession = false;
            CommonReturnCode ret = CommonReturnCode.SUCCESS;

            try
            {
                // Get the ID configured in the registry
                object value = null;
                // Reads the session ID stored under GlassSessionId in HKLM. A read failure is
                // turned into an exception so that the catch below answers false.
                ret = RegistryUtilities.GetRegistryValue(RegistryHive.LocalMachine, TERMINAL_SERVER_KEY, GLASS_SESSION_ID, RegistryView.Default, out value);
                if (ret != CommonReturnCode.SUCCESS)
                    throw new CommonException("GetRegistryValue failed", ret);

                // Get the current session ID
                int currentSessionID = 0;
                // A session whose ID differs from the stored one counts as RDP. For example,
                // stored 1 and current 2 gives true.
                if (!ProcessIdToSessionId(System.Diagnostics.Process.GetCurrentProcess().Id, out currentSessionID))
                {
                    throw new CommonException("ProcessIdToSessionId failed. Last Error:" + Utilities.GetLastErrorMessage(Utilities.GetLastError()), CommonReturnCode.INTERNAL_ERR);
                }

                // If the IDs is different, this session is RDP session
                isRDPSession = (currentSessionID != (int)value);
            }
            catch
            {
                // Any failure answers false rather than true. This covers a missing registry
                // value, a non-int value that fails the cast, or a failed session lookup.
                isRDPSession = false;
            }

            return isRDPSession;
        }

        /// <summary>
        /// check is the current session is VDI session
        /// detect the VDI session in Windows 8 and Windows 2012 by registry
        /// </summary>
        /// <returns>True if the current session is VDI session</returns>
        public static bool IsVDISession()
        {
            bool isVDISession = false;

            try
            {
                // Looks for ViewClient_Machine_Name under HKCU\Volatile Environment and takes only
                // the first match.
                SearchRegistryEntry searchCondition = new SearchRegistryEntry();
                // Get data from registry
                searchCondition.Flags = RegSearchFlags.GetData;
                // Use HKEY_CURRENT_USER to search
                searchCondition.BaseRegistryKey = RegistryHive.CurrentUser;
                // Define the exactly value name to get
                searchCondition.SearchValueName = VDI_VC_MACHINE_NAME;
                // Define the value type to get
                searchCondition.SearchValueType = RegistryValueKind.String;
                // Must match exactly ignoring case (if false then a contains match is done for both key and value names, and only the first match is returned)
                searchCondition.FirstOnly = true;
                // Clear previous search results
                searchCondition.ClearResults();

                // 1. Open the registry key  2. Find all sub keys that exactly matched 3. Find the key value that exactly matched 4. Get the value data
                RegSearchConstants searchRet = RegistryUtilities.FindRegistryKeyAndOrValueName(VDI_VENV, searchCondition);
                // A found status alone is not enough. There must be a first result that carries
                // non-null data.
                if (searchRet == RegSearchConstants.REGSRCH_FOUND)
                {
                    if (searchCondition.Results.Count > 0 && searchCondition.Results[0].ValueData != null)
                        isVDISession = true;
                }
            }
            catch
            {
                // Any registry or search failure is reported as not a VDI session.
                isVDISession = false;
            }

            return isVDISession;
        }

    }
}
