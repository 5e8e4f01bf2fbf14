/// <summary>
/// The server's answer code, the first byte of a reply.
/// </summary>
public enum WSResponseCodeEnum : byte
{
    OK,
    Multipart,
    ServerError
}
