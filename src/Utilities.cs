using System.ComponentModel;
using System.Runtime.InteropServices;

namespace TaltaRen
{
    /// <summary>
    /// Helpers for Win32 errors.
    /// </summary>
    public static class Utilities
    {
        /// <summary>
        /// Gets the last Win32 error code of the calling thread.
        /// </summary>
        public static int GetLastError()
        {
            return Marshal.GetLastWin32Error();
        }

        /// <summary>
        /// Gets the system message of a Win32 error code.
        /// </summary>
        public static string GetLastErrorMessage(int errorCode)
        {
            return new Win32Exception(errorCode).Message;
        }
    }
}
