internal static class TextEncodings
{
	/// <summary>
	/// A single instance is created once in the static constructor and shared by all callers.
	/// </summary>
	public static readonly System.Text.Encoding Windows1252Encoding;
	static TextEncodings()
	{
		TextEncodings.Windows1252Encoding = System.Text.Encoding.GetEncoding(1252);
	}
}
