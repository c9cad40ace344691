// Stand-in for the Moonlit framework, which can't be had.
using System;

namespace Moonlit;

public class MoonlitFaultException : Exception
{
    public MoonlitFaultException(string message) : base(message)
    {
    }
}
