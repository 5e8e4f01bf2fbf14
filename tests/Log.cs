using System;
using System.IO;

/// <summary>
/// Catches what the game writes to the console while a test runs.
/// </summary>
public sealed class Log : IDisposable
{
    private readonly TextWriter console = Console.Out;
    private readonly StringWriter text = new StringWriter();

    public Log()
    {
        Console.SetOut(this.text);
    }

    public override string ToString()
    {
        return this.text.ToString();
    }

    public void Dispose()
    {
        Console.SetOut(this.console);
    }
}
