/*
 * Collects incoming frames: bytes are received into the current FrameBuffers, PrepareHeader sets
 * up its prefix and header buffers, and CompleteFrame commits the pending byte count and enqueues
 * the frame. CompleteFrame then raises one event, chosen by the frame's state and the busy flag,
 * and starts a fresh frame. Queued frames are read through PendingCount, PeekFrame and
 * DequeueFrame. The four events are subscribed through lock-free Add/Remove methods, and each On
 * method reads its delegate once before invoking it.
 */
using System;
using System.Collections.Generic;

internal sealed class FrameReader
{
    /// <summary>
    /// Read by CompleteFrame to decide whether a frame that is not a header or discard goes to
    /// FrameReceived or to the payload/error events.
    /// </summary>
    private Boolean _isBusy;

    private Queue<FrameBuffers> _frames;
    private FrameBuffers _currentFrame;
    /// <summary>
    /// Bytes received into the current frame that have not yet been added to its receive buffer's
    /// count; CompleteFrame and PrepareHeader fold it in.
    /// </summary>
    private Int32 _offset;

    private EventHandler<FrameEventArgs> _frameReceived;
    private EventHandler<FrameEventArgs> _payloadReceived;
    private EventHandler<FrameEventArgs> _headerReceived;
    private EventHandler<FrameEventArgs> _errorOccurred;

    public FrameReader()
    {
        _frames = new Queue<FrameBuffers>();
        _currentFrame = new FrameBuffers();
        _offset = 0;
    }

    /// <summary>
    /// Retry loop: Combine builds a new delegate from the snapshot, and CompareExchange installs it
    /// only if no other thread changed the field meanwhile; otherwise the loop retries with the
    /// newer value, so concurrent subscribers are not lost.
    /// </summary>
    public void AddFrameReceived(EventHandler<FrameEventArgs> handler)
    {
        EventHandler<FrameEventArgs> current = _frameReceived;
        EventHandler<FrameEventArgs> comparand;
        do
        {
            comparand = current;
            EventHandler<FrameEventArgs> updated = (EventHandler<FrameEventArgs>)Delegate.Combine(comparand, handler);
            current = System.Threading.Interlocked.CompareExchange(ref _frameReceived, updated, comparand);
        } while (current != comparand);
    }

    /// <summary>
    /// Same compare-and-swap loop as the Add methods, using Delegate.Remove; removing a handler
    /// that is not subscribed leaves the field unchanged.
    /// </summary>
    public void RemoveFrameReceived(EventHandler<FrameEventArgs> handler)
    {
        EventHandler<FrameEventArgs> current = _frameReceived;
        EventHandler<FrameEventArgs> comparand;
        do
        {
            comparand = current;
            EventHandler<FrameEventArgs> updated = (EventHandler<FrameEventArgs>)Delegate.Remove(comparand, handler);
            current = System.Threading.Interlocked.CompareExchange(ref _frameReceived, updated, comparand);
        } while (current != comparand);
    }

    public void AddPayloadReceived(EventHandler<FrameEventArgs> handler)
    {
        EventHandler<FrameEventArgs> current = _payloadReceived;
        EventHandler<FrameEventArgs> comparand;
        do
        {
            comparand = current;
            EventHandler<FrameEventArgs> updated = (EventHandler<FrameEventArgs>)Delegate.Combine(comparand, handler);
            current = System.Threading.Interlocked.CompareExchange(ref _payloadReceived, updated, comparand);
        } while (current != comparand);
    }

    public void RemovePayloadReceived(EventHandler<FrameEventArgs> handler)
    {
        EventHandler<FrameEventArgs> current = _payloadReceived;
        EventHandler<FrameEventArgs> comparand;
        do
        {
            comparand = current;
            EventHandler<FrameEventArgs> updated = (EventHandler<FrameEventArgs>)Delegate.Remove(comparand, handler);
            current = System.Threading.Interlocked.CompareExchange(ref _payloadReceived, updated, comparand);
        } while (current != comparand);
    }

    public void AddHeaderReceived(EventHandler<FrameEventArgs> handler)
    {
        EventHandler<FrameEventArgs> current = _headerReceived;
        EventHandler<FrameEventArgs> comparand;
        do
        {
            comparand = current;
            EventHandler<FrameEventArgs> updated = (EventHandler<FrameEventArgs>)Delegate.Combine(comparand, handler);
            current = System.Threading.Interlocked.CompareExchange(ref _headerReceived, updated, comparand);
        } while (current != comparand);
    }

    public void RemoveHeaderReceived(EventHandler<FrameEventArgs> handler)
    {
        EventHandler<FrameEventArgs> current = _headerReceived;
        EventHandler<FrameEventArgs> comparand;
        do
        {
            comparand = current;
            EventHandler<FrameEventArgs> updated = (EventHandler<FrameEventArgs>)Delegate.Remove(comparand, handler);
            current = System.Threading.Interlocked.CompareExchange(ref _headerReceived, updated, comparand);
        } while (current != comparand);
    }

    public void AddErrorOccurred(EventHandler<FrameEventArgs> handler)
    {
        EventHandler<FrameEventArgs> current = _errorOccurred;
        EventHandler<FrameEventArgs> comparand;
        do
        {
            comparand = current;
            EventHandler<FrameEventArgs> updated = (EventHandler<FrameEventArgs>)Delegate.Combine(comparand, handler);
            current = System.Threading.Interlocked.CompareExchange(ref _errorOccurred, updated, comparand);
        } while (current != comparand);
    }

    public void RemoveErrorOccurred(EventHandler<FrameEventArgs> handler)
    {
        EventHandler<FrameEventArgs> current = _errorOccurred;
        EventHandler<FrameEventArgs> comparand;
        do
        {
            comparand = current;
            EventHandler<FrameEventArgs> updated = (EventHandler<FrameEventArgs>)Delegate.Remove(comparand, handler);
            current = System.Threading.Interlocked.CompareExchange(ref _errorOccurred, updated, comparand);
        } while (current != comparand);
    }

    /// <summary>
    /// Getter/setter method pair; the stored flag routes events in CompleteFrame.
    /// </summary>
    public Boolean IsBusy() { return this._isBusy; }
    public void IsBusy(Boolean value) { this._isBusy = value; }

    public FrameBuffers CurrentFrame() { return this._currentFrame; }
    public void CurrentFrame(FrameBuffers value) { this._currentFrame = value; }
    public Int32 Offset() { return this._offset; }
    /// <summary>
    /// Reads a big-endian 16-bit total from prefix bytes 2 and 3, then subtracts the header and
    /// prefix counts: bytes 0x01 and 0x10 give 272, and with a header count of 8 and a prefix count
    /// of 4 the result is 260.
    /// </summary>
    public Int32 Length() { return (this._currentFrame.GetPrefixBuffer().GetData()[2] << 8) + this._currentFrame.GetPrefixBuffer().GetData()[3] - this._currentFrame.GetHeaderBuffer().GetCount() - this._currentFrame.GetPrefixBuffer().GetCount(); }
    public Int32 PendingCount() { return this._frames.Count; }
    /// <summary>
    /// Queue.Dequeue and Queue.Peek throw InvalidOperationException when nothing is pending.
    /// </summary>
    public FrameBuffers DequeueFrame() { return this._frames.Dequeue(); }
    public FrameBuffers PeekFrame() { return this._frames.Peek(); }

    public void CompleteFrame()
    {
        ByteBuffer buffer = this._currentFrame.GetReceiveBuffer();
        // Fold _offset into the count, then reset it so the next frame starts from zero.
        buffer.SetCount(buffer.GetCount() + this._offset);
        this._offset = 0;
        this._currentFrame.ClearAndDetectState();
        // The frame is enqueued before dispatch, so handlers can reach it through PeekFrame or
        // DequeueFrame.
        this._frames.Enqueue(this._currentFrame);

        // Order of checks matters: a Header frame raises HeaderReceived and a Discard frame is
        // dropped even while busy; any other state raises FrameReceived when not busy, and only
        // when busy do Data and Error get their own events, with other states raising nothing.
        if (this._currentFrame.GetState() == ConnectionState.Header)
        {
            OnHeaderReceived(new FrameEventArgs(this, false, this._currentFrame));
        }
        else if (this._currentFrame.GetState() == ConnectionState.Discard)
        {
            // Removes the front entry of the queue without raising any event.
            DequeueFrame();
        }
        else if (!this._isBusy)
        {
            OnFrameReceived(new FrameEventArgs(this, false, this._currentFrame));
        }
        else if (this._currentFrame.GetState() == ConnectionState.Data)
        {
            OnPayloadReceived(new FrameEventArgs(this, false, this._currentFrame));
        }
        else if (this._currentFrame.GetState() == ConnectionState.Error)
        {
            OnErrorOccurred(new FrameEventArgs(this, false, this._currentFrame));
        }

        // A new instance keeps later bytes out of the frame that was just queued.
        this._currentFrame = new FrameBuffers();
    }

    public void PrepareHeader()
    {
        ByteBuffer buffer = this._currentFrame.GetReceiveBuffer();
        buffer.SetCount(buffer.GetCount() + this._offset);
        this._currentFrame.GetReceiveBuffer().Compact();
        // After the commit and Compact, the buffer's count moves into _offset while the count
        // itself is zeroed below, so CompleteFrame adds those bytes back later.
        this._offset = this._currentFrame.GetReceiveBuffer().GetCount();
        // The 4-byte prefix matches Length, which reads prefix bytes 2 and 3; the header buffer
        // gets one byte beyond HeaderBufferLimit.
        this._currentFrame.SetPrefixBuffer(new ByteBuffer(4));
        this._currentFrame.SetHeaderBuffer(new ByteBuffer(FrameBuffers.HeaderBufferLimit + 1));
        this._currentFrame.GetReceiveBuffer().SetCount(0);
        Byte[] data = this._currentFrame.GetReceiveBuffer().GetData();
        // Array.Resize copies into a new array larger by ReceiveBufferSize, e.g. 100 bytes with a
        // size of 4096 becomes 4196, keeping the existing bytes; SetData is needed because the
        // resized array is a new object.
        Array.Resize(ref data, FrameBuffers.ReceiveBufferSize + this._currentFrame.GetReceiveBuffer().GetData().Length);
        this._currentFrame.GetReceiveBuffer().SetData(data);
    }

    /// <summary>
    /// The delegate is copied to a local so a concurrent Remove cannot null the field between the
    /// check and the call.
    /// </summary>
    protected void OnFrameReceived(FrameEventArgs e) { var handler = this._frameReceived; if (handler != null) handler(this, e); }
    protected void OnPayloadReceived(FrameEventArgs e) { var handler = this._payloadReceived; if (handler != null) handler(this, e); }
    protected void OnHeaderReceived(FrameEventArgs e) { var handler = this._headerReceived; if (handler != null) handler(this, e); }
    protected void OnErrorOccurred(FrameEventArgs e) { var handler = this._errorOccurred; if (handler != null) handler(this, e); }
}
