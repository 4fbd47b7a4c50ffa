using System;

namespace TaltaRen
{
    /// <summary>
    /// Associates a string value with an enum member, read by <see cref="StringValueExtension"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class StringValueAttribute : Attribute
    {
        /// <summary>
        /// Creates the attribute with the string value of the enum member.
        /// </summary>
        public StringValueAttribute(string value)
        {
            Value = value;
        }

        /// <summary>
        /// The string value of the enum member.
        /// </summary>
        public string Value { get; }
    }
}
