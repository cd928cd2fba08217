/*
 * Exception type carrying a message and, optionally, its causing exception.
 */
using System;

namespace Logic
{
    public class PpcExpenseException : Exception
    {
        public PpcExpenseException(string message)
            : base(message)
        {
        }
        /// <summary>
        /// Keeps the underlying failure available through InnerException.
        /// </summary>
        public PpcExpenseException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
