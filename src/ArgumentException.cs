/// <summary>
/// A message-only exception derived from System.SystemException, declared in the global namespace.
/// </summary>
public class ArgumentException : System.SystemException
{
    public ArgumentException(string message) : base(message)
    {

    }
}
