using System;

namespace TaltaRen
{
    /// <summary>
    /// An exception that carries the <see cref="CommonReturnCode"/> of the failure.
    /// </summary>
    public class CommonException : Exception
    {
        /// <summary>
        /// Creates the exception from a message and the return code of the failure.
        /// </summary>
        public CommonException(string message, CommonReturnCode returnCode) : base(message)
        {
            ReturnCode = returnCode;
        }

        /// <summary>
        /// The return code of the failure.
        /// </summary>
        public CommonReturnCode ReturnCode { get; }
    }
}
