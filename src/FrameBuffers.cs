/*
 * Owns three byte buffers for prefix, header and received data, plus a connection state.
 * ClearAndDetectState resets the buffers and then sets the state from the second header byte.
 */
using System;
using Rfc1006LibNet.Advanced;

internal sealed class FrameBuffers
{
	private ByteBuffer _ReceiveBuffer;
	private ByteBuffer _HeaderBuffer;
	private ByteBuffer _PrefixBuffer;
	
	private ConnectionState _State;
	
	public FrameBuffers()
	{
		Licenser.Perform<FrameBuffers>(this, Array.Empty<LicenseFeature>());
		this._PrefixBuffer = new ByteBuffer(4);
		// Capacity is HeaderBufferLimit + 1, that is 2048 / 8 - 1 + 1 = 256 bytes.
		this._HeaderBuffer = new ByteBuffer(FrameBuffers.HeaderBufferLimit + 1);
		this._ReceiveBuffer = new ByteBuffer(FrameBuffers.ReceiveBufferSize);
		this._State = ConnectionState.Unknown;
	}
	
	public ByteBuffer GetReceiveBuffer()
	{
		return this._ReceiveBuffer;
	}
	
	public void SetReceiveBuffer(ByteBuffer value)
	{
		this._ReceiveBuffer = value;
	}
	
	public ByteBuffer GetHeaderBuffer()
	{
		return this._HeaderBuffer;
	}
	
	public void SetHeaderBuffer(ByteBuffer value)
	{
		this._HeaderBuffer = value;
	}
	
	public ByteBuffer GetPrefixBuffer()
	{
		return this._PrefixBuffer;
	}
	
	public void SetPrefixBuffer(ByteBuffer value)
	{
		this._PrefixBuffer = value;
	}
	
	public ConnectionState GetState()
	{
		return this._State;
	}
	
	public void SetState(ConnectionState value)
	{
		this._State = value;
	}
		
	public static readonly int ReceiveBufferSize = 2048;
	
	/// <summary>
	/// Relies on static initializers running in textual order: ReceiveBufferSize is already 2048
	/// here, giving 255. If this were declared above it, it would read 0 and become -1.
	/// </summary>
	public static readonly int HeaderBufferLimit = FrameBuffers.ReceiveBufferSize / 8 - 1;

	public void ClearAndDetectState()
	{
		this._PrefixBuffer.Initialize();
		this._HeaderBuffer.Initialize();
		this._ReceiveBuffer.Initialize();
		// Byte 1 of the header, read after Initialize, picks the state: 224 or 208 gives
		// Connecting, 192 gives Disconnecting, and anything else gives None. Any exception, such
		// as data shorter than two bytes, sets Unknown.
		try
		{
			if (this._HeaderBuffer.GetData()[1] == 224 || this._HeaderBuffer.GetData()[1] == 208)
			{
				this._State = ConnectionState.Connecting;
			}
			else if (this._HeaderBuffer.GetData()[1] == 192)
			{
				this._State = ConnectionState.Disconnecting;
			}
			else
			{
				this._State = ConnectionState.None;
			}
		}
		catch (Exception)
		{
			this._State = ConnectionState.Unknown;
		}
	}
}
