internal static class TextEncodings
{
	/// <summary>
	/// A single instance is created once in the static constructor and shared by all callers.
	/// .NET serves code page 1252 only once the code pages provider is registered.
	/// </summary>
	public static readonly System.Text.Encoding Windows1252Encoding;
	static TextEncodings()
	{
		System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
		TextEncodings.Windows1252Encoding = System.Text.Encoding.GetEncoding(1252);
	}
}
