/*
 * Base for console programs: the first instance constructed becomes the process-wide current
 * application read by the static accessors, which return null or the default before any exists,
 * and each managed thread may hold one instance. A subclass supplies Execute; Run calls it between
 * the before and after hooks and stores its result as the exit code. Each instance keeps typed
 * settings in its own dictionary.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

internal abstract class ConsoleApplication {
	private readonly Dictionary<string, object> settings;
	/// <summary>
	/// Keyed by managed thread id; no code here removes an entry.
	/// </summary>
	private static readonly Dictionary<int, ConsoleApplication> instances = new Dictionary<int, ConsoleApplication>();
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] private static ConsoleApplication current;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly string name;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly object tag;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly string description;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly Version version;
	public static string GetApplicationName() => GetCurrent()?.GetName();

	public static ConsoleApplication GetInstanceForThread() {
		int threadId = Thread.CurrentThread.ManagedThreadId;
		if (instances.ContainsKey(threadId)) return instances[threadId]; else return null;
	}

	public static object GetTag() => GetCurrent()?.GetTagValue();
	public static string GetDescription() => GetCurrent()?.GetDescriptionText();

	public static string GetExecutablePath() {
		ConsoleApplication application = GetCurrent();
		string result;
		if (application == null) {
			result = null;
		} else {
			string path = application.ResolveExecutablePath();
			if (path == null) {
				result = null;
			} else result = StringUtil.NormalizePath(path);
		}
		return result;
	}

	public static LicenseType GetKind() {
		ConsoleApplication application = GetCurrent();
		if (application == null) return default(LicenseType);
		return application.GetStatus();
	}

	public static ConsoleApplication GetCurrent() => current;
	private static void SetCurrent(ConsoleApplication application) => current = application;

	public static Version GetVersion() => GetCurrent()
		?.GetAssemblyVersion();

	protected ConsoleApplication() {
		// Only the first instance becomes current; later ones, even on other threads, leave it
		// unchanged.
		if (GetCurrent() == null) SetCurrent(this);
		int threadId = Thread.CurrentThread.ManagedThreadId;
		// A second instance on the same thread throws before it is registered.
		if (instances.ContainsKey(threadId)) throw new InvalidOperationException();
		instances.Add(threadId, this);
		settings = new Dictionary<string, object>();
	}

	public virtual string ResolveExecutablePath() => Process.GetCurrentProcess().MainModule.FileName;
	public virtual string GetName() => name;
	public virtual object GetTagValue() => tag;
	public virtual string GetDescriptionText() => description;
	public virtual LicenseType GetStatus() => default(LicenseType);
	public virtual Version GetAssemblyVersion() => version;

	public static Process StartProcess(string[] arguments) {
		// When GetExecutablePath gives null (no current application, or a null resolved path), the
		// main module's file name is used without normalizing.
		string path = GetExecutablePath() ?? System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName;
		return Process.Start(path, string.Join(LiteralTable.GetString(-1359456920), arguments));
	}

	public T GetSetting<T>(string key) {
		object value;
		if (settings.TryGetValue(key, out value)) {
			// A missing key or a value of another type gives default(T): a stored int read as
			// string gives null.
			if (value is T) return (T) value;
		}
		return default(T);
	}

	public void Initialize() => OnInitialize();

	public void Run() {
		OnBeforeRun();
		// If Execute throws, the exit code is left as it was and OnAfterRun is not called.
		Environment.ExitCode = Execute();
		OnAfterRun();
	}

	public void SetSetting<T>(string key, T value) {
		if (settings.ContainsKey(key)) settings[key] = value; else settings.Add(key, value);
	}

	protected abstract int Execute();
	protected virtual void OnAfterRun() { }
	protected virtual void OnBeforeRun() { }
	protected virtual void OnInitialize() { }
}
