/// <summary>
/// Two callback shapes take a code and two native-sized arguments; one returns nothing, the other a
/// native-sized value.
/// </summary>
internal delegate void EventCallback(int code, nint firstArgument, nint secondArgument);

internal delegate nint FunctionCallback(int code, nint firstArgument, nint secondArgument);
