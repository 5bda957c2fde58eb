/*
 * Argument guard: CheckNullReference throws ArgumentNullException with the given parameter name
 * when the value is null, and does nothing otherwise.
 */
using System;

namespace TELVEVIO.InfoPlatform.Core.Utility
{
    /// <summary>
    /// Checks of method arguments.
    /// </summary>
    public static class ParameterValidator
    {
        public static void CheckNullReference(object value, string parameterName)
        {
            if (value == null)
            {
                throw new ArgumentNullException(parameterName);
            }
        }
    }
}
