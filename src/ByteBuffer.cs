using System;

/// <summary>
/// A byte array and the count of its leading bytes that hold data.
/// </summary>
internal sealed class ByteBuffer
{
	private Byte[] _Data;
	private Int32 _Count;
	
	public ByteBuffer(Int32 size)
	{
		this._Data = new Byte[size];
		this._Count = 0;
	}
	
	public Byte[] GetData()
	{
		return this._Data;
	}
	
	public void SetData(Byte[] value)
	{
		this._Data = value;
	}
	
	public Int32 GetCount()
	{
		return this._Count;
	}
	
	public void SetCount(Int32 value)
	{
		this._Count = value;
	}
	
	/// <summary>
	/// Clears the bytes past the count; the first count bytes and the count are kept.
	/// </summary>
	public void Initialize()
	{
		Array.Clear(this._Data, this._Count, this._Data.Length - this._Count);
	}
	
	/// <summary>
	/// Drops the bytes past the count, so the array is count bytes long.
	/// </summary>
	public void Compact()
	{
		Array.Resize(ref this._Data, this._Count);
	}
}
