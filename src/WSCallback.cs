using System.Collections.Generic;

/// <summary>
/// A server reply: its code and its arguments (null when there are none).
/// </summary>
public class WSCallback
{
    public readonly WSResponseCodeEnum code;
    public readonly List<WSArgument> args;

    public WSCallback(WSResponseCodeEnum code, List<WSArgument> args)
    {
        this.code = code;
        this.args = args;
    }
}
