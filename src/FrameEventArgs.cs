using System;

/// <summary>
/// What FrameReader hands its listeners: the reader, its flag and the frame concerned.
/// </summary>
internal sealed class FrameEventArgs : EventArgs
{
    private readonly FrameReader reader;
    private readonly bool flag;
    private readonly FrameBuffers frame;

    public FrameEventArgs(FrameReader reader, bool flag, FrameBuffers frame)
    {
        this.reader = reader;
        this.flag = flag;
        this.frame = frame;
    }

    public FrameReader GetReader() => reader;
    public bool GetFlag() => flag;
    public FrameBuffers GetFrame() => frame;
}
