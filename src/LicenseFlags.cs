using System;

/// <summary>
/// The reasons LicenseBase.GetStatusFlags reports; Valid means none.
/// </summary>
[Flags]
internal enum LicenseFlags
{
    Valid = 0,
    DebuggerDetected = 1,
    Expired = 2,
    EvaluationExpired = 4,
    InstancesExceeded = 8,
    UsageDaysExceeded = 16,
    MachineCodeInvalid = 32,
    SignatureInvalid = 64,
    SignedValidationFailed = 128
}
