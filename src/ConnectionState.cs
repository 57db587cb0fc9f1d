/// <summary>
/// Lists connection states, including header, discard, data and error phases.
/// </summary>
internal enum ConnectionState
{
    Unknown, None, Connecting, Disconnecting, Header, Discard, Data, Error
}
