using System;

namespace TaltaRen.Examples
{
    /// <summary>
    /// The kind of a session, with the text that ToStringValue gives for it.
    /// </summary>
    public enum SessionKind
    {
        [StringValue("local")]
        Local = 0,
        [StringValue("Remote Desktop")]
        Rdp = 1,
        [StringValue("VMware VDI")]
        Vdi = 2
    }

    /// <summary>
    /// Prints the session checks of this session and its kind, then reads each argument into a
    /// <see cref="SessionKind"/>.
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            bool rdp = OSSessionDetection.IsRDPSession();
            bool vdi = OSSessionDetection.IsVDISession();
            Console.WriteLine("IsCurrentSessionRemote: " + OSSessionDetection.IsCurrentSessionRemote());
            Console.WriteLine("IsRDPSession: " + rdp);
            Console.WriteLine("IsVDISession: " + vdi);
            SessionKind kind = vdi ? SessionKind.Vdi : (rdp ? SessionKind.Rdp : SessionKind.Local);
            Console.WriteLine("Session: " + kind.ToStringValue());

            foreach (string arg in args)
            {
                try
                {
                    SessionKind parsed = arg.ToEnum<SessionKind>();
                    Console.WriteLine(parsed + ": " + parsed.ToStringValue());
                }
                catch (ArgumentException e)
                {
                    Console.WriteLine(e.Message);
                }
            }
        }
    }
}
