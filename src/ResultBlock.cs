/// <summary>
/// Three native-sized handles, a 32-bit flag word and a reserved native-sized field, kept in
/// declaration order.
/// </summary>
internal struct ResultBlock
{
    public nint FirstHandle;
    public nint SecondHandle;
    public nint ThirdHandle;
    public uint Flags;
    public nint Reserved;
}
