// Stand-in (not served): the fault that the view model raises when a launch pad request fails.
using System;

namespace Keysight.LORROVIK.PimWrapperCommon
{
    public class CiuFaultException : Exception
    {
        public CiuFaultException(string message) : base(message)
        {
        }

        public CiuFaultException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
