/*
 * Tests the session checks by writing the registry values and environment variables they read,
 * then asserting each check's answer before and after each write. SetValue and SetEnvironment
 * record an undo action for every write on the cleanups stack, and Dispose runs them after the
 * test. The tests start from the registry and environment they find, so the first "false" asserts
 * expect none of the written values to be there already.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Xunit;

namespace TaltaRen.Tests
{
    /// <summary>
    /// The session checks against Mono's emulated registry and the Windows stand-in in stubs/.
    /// They write the registry and the environment, so they share this one class and never run
    /// in parallel; each test removes what it wrote.
    /// </summary>
    public class OSSessionDetectionTests : IDisposable
    {
        private const string TerminalServerKey = @"SYSTEM\CurrentControlSet\Control\Terminal Server";
        private const string ProductOptionsKey = @"SYSTEM\CurrentControlSet\Control\ProductOptions";
        private const string VolatileEnvironmentKey = "Volatile Environment";
        private const string SshConnection = "SSH_CONNECTION";

        // Undone last first, so that an environment variable set twice gets its first value back.
        private readonly Stack<Action> cleanups = new Stack<Action>();

        /// <summary>
        /// xUnit creates a new instance of the class for each test and disposes it afterwards, so
        /// each test undoes only its own writes.
        /// </summary>
        public void Dispose()
        {
            foreach (Action cleanup in cleanups)
                cleanup();
        }

        [Fact]
        public void IsRDPSession_IsTrueOnlyWhenGlassSessionIdIsAnotherSession()
        {
            int session;
            // The current process's session id is the reference value: GlassSessionId equal to it
            // means not RDP, and any other number means RDP.
            Assert.True(OSSessionDetection.ProcessIdToSessionId(Process.GetCurrentProcess().Id, out session));

            SetValue(Registry.LocalMachine, TerminalServerKey, "GlassSessionId", session, RegistryValueKind.DWord);
            Assert.False(OSSessionDetection.IsRDPSession());

            SetValue(Registry.LocalMachine, TerminalServerKey, "GlassSessionId", session + 1, RegistryValueKind.DWord);
            Assert.True(OSSessionDetection.IsRDPSession());
        }

        [Fact]
        public void IsRDPSession_IsFalseWhenGlassSessionIdIsMissingOrNotANumber()
        {
            Assert.False(OSSessionDetection.IsRDPSession());

            // The value is named right but stored as a string, so it counts as missing.
            SetValue(Registry.LocalMachine, TerminalServerKey, "GlassSessionId", "2", RegistryValueKind.String);
            Assert.False(OSSessionDetection.IsRDPSession());
        }

        [Fact]
        public void IsVDISession_IsTrueWithAViewClientMachineName()
        {
            SetValue(Registry.CurrentUser, VolatileEnvironmentKey, "ViewClient_Machine_Name", "client", RegistryValueKind.String);

            Assert.True(OSSessionDetection.IsVDISession());
        }

        [Fact]
        public void IsVDISession_TakesOnlyStringsAndSearchesSubKeysIgnoringCase()
        {
            Assert.False(OSSessionDetection.IsVDISession());

            // A DWord under the right name is not accepted, so the check needs the String kind.
            SetValue(Registry.CurrentUser, VolatileEnvironmentKey, "ViewClient_Machine_Name", 1, RegistryValueKind.DWord);
            Assert.False(OSSessionDetection.IsVDISession());

            // Found one key deeper, and with the name in lower case, so the lookup descends into
            // sub keys and ignores case.
            SetValue(Registry.CurrentUser, VolatileEnvironmentKey + @"\1", "viewclient_machine_name", "client", RegistryValueKind.String);
            Assert.True(OSSessionDetection.IsVDISession());
        }

        [Fact]
        public void IsCurrentSessionRemote_OnOlderWorkstationsFollowsTheRemoteSessionMetric()
        {
            // With no ProductType written, HSOSVersionHelper.IsWindowsServer reads NOT_FOUND and
            // returns false, so the machine counts as a workstation.
            SetEnvironment(SshConnection, "10.0.0.1 50000 10.0.0.2 22");
            Assert.True(OSSessionDetection.IsCurrentSessionRemote());

            // WinNT marks a workstation, so the answer stays the same as with no ProductType.
            SetValue(Registry.LocalMachine, ProductOptionsKey, "ProductType", "WinNT", RegistryValueKind.String);
            Assert.True(OSSessionDetection.IsCurrentSessionRemote());

            // A null value removes the variable, and the answer becomes false.
            SetEnvironment(SshConnection, null);
            Assert.False(OSSessionDetection.IsCurrentSessionRemote());
        }

        [Fact]
        public void IsCurrentSessionRemote_OnServersFollowsTheRegistryChecks()
        {
            SetEnvironment(SshConnection, "10.0.0.1 50000 10.0.0.2 22");
            // ServerNT is present and not WinNT, so the machine is a server and SSH_CONNECTION
            // alone no longer makes the session remote.
            SetValue(Registry.LocalMachine, ProductOptionsKey, "ProductType", "ServerNT", RegistryValueKind.String);
            Assert.False(OSSessionDetection.IsCurrentSessionRemote());

            SetValue(Registry.CurrentUser, VolatileEnvironmentKey, "ViewClient_Machine_Name", "client", RegistryValueKind.String);
            Assert.True(OSSessionDetection.IsCurrentSessionRemote());
        }

        // Writes a value; the cleanup removes it, or the first key of its path that was missing.
        private void SetValue(RegistryKey hive, string keyPath, string name, object value, RegistryValueKind kind)
        {
            string created = null;
            // Walks up the path while keys are missing, keeping the topmost missing one; for
            // "Volatile Environment\1" with neither key present, created ends as "Volatile
            // Environment", then Math.Max turns LastIndexOf's -1 into 0, giving an empty path that
            // ends the loop.
            for (string path = keyPath; path.Length > 0 && !KeyExists(hive, path); path = path.Substring(0, Math.Max(path.LastIndexOf('\\'), 0)))
                created = path;

            using (RegistryKey key = hive.CreateSubKey(keyPath))
                key.SetValue(name, value, kind);

            // Deleting the whole tree from the first missing key also removes the parents that
            // CreateSubKey made.
            if (created != null)
                cleanups.Push(() => hive.DeleteSubKeyTree(created, false));
            else
                cleanups.Push(() => { using (RegistryKey key = hive.OpenSubKey(keyPath, true)) key?.DeleteValue(name, false); });
        }

        private static bool KeyExists(RegistryKey hive, string keyPath)
        {
            using (RegistryKey key = hive.OpenSubKey(keyPath))
                return key != null;
        }

        private void SetEnvironment(string name, string value)
        {
            // The earlier value may be null, and restoring null removes the variable again.
            string before = Environment.GetEnvironmentVariable(name);
            Environment.SetEnvironmentVariable(name, value);
            cleanups.Push(() => Environment.SetEnvironmentVariable(name, before));
        }
    }
}
