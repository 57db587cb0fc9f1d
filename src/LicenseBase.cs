/*
 * Abstract license model: subclasses supply the key, holder, expiry date, key blocks and
 * machine-code check, and the virtual defaults describe an unrestricted license. Limits use
 * sentinels: a short.MaxValue maximum, or a date of MinValue or MaxValue, means nothing is set.
 * The Has, Remaining and Is queries combine these values under one shared lock. GetStatusFlags
 * folds the checks into LicenseFlags, which IsValid then tests, and expired and status-changed
 * handlers are attached lock-free and raised through the protected On methods.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

internal abstract class LicenseBase
{
    /// <summary>
    /// Created empty in the constructor and returned by both GetCustomData and GetExtendedData
    /// unless a subclass overrides them.
    /// </summary>
    private readonly IReadOnlyDictionary<string, object> customData;
    /// <summary>
    /// Guards the limit and status queries and is handed to subclasses by GetSyncLock; Monitor
    /// locks are re-entrant, so IsInstancesExceeded can call HasInstanceLimit while holding it.
    /// </summary>
    private readonly object syncLock;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private EventHandler expired;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private EventHandler statusChanged;

    public abstract long GetLicensedTicks();

    public abstract bool IsEvaluation();

    public abstract string GetLicenseKey();

    public abstract DateTime GetExpiryDate();

    public abstract LicenseHolder GetLicenseHolder();

    public abstract IEnumerable<byte[]> GetKeyBlocks();

    public abstract bool IsMachineCodeValid();

    protected LicenseBase()
    {
        syncLock = new object();
        customData = new Dictionary<string, object>();
    }

    /// <summary>
    /// Lock-free add: combines the current list with the handler and publishes it with
    /// CompareExchange, retrying whenever another thread changed the field in between, so no
    /// subscription is lost.
    /// </summary>
    public void AddExpired(EventHandler handler)
    {
        while (true)
        {
            var current = expired;
            var updated = (EventHandler)Delegate.Combine((Delegate)current, (Delegate)handler);
            if ((object)Interlocked.CompareExchange(ref expired, updated, current) != (object)current)
                continue;
            break;
        }
    }

    /// <summary>
    /// Same retry loop as AddExpired; removing a handler that is not in the list leaves the list
    /// unchanged.
    /// </summary>
    public void RemoveExpired(EventHandler handler)
    {
        while (true)
        {
            var current = expired;
            var updated = (EventHandler)Delegate.Remove((Delegate)current, (Delegate)handler);
            if ((object)Interlocked.CompareExchange(ref expired, updated, current) != (object)current)
                continue;
            break;
        }
    }

    public void AddStatusChanged(EventHandler handler)
    {
        while (true)
        {
            var current = statusChanged;
            var updated = (EventHandler)Delegate.Combine((Delegate)current, (Delegate)handler);
            if ((object)Interlocked.CompareExchange(ref statusChanged, updated, current) != (object)current)
                continue;
            break;
        }
    }

    public void RemoveStatusChanged(EventHandler handler)
    {
        while (true)
        {
            var current = statusChanged;
            var updated = (EventHandler)Delegate.Remove((Delegate)current, (Delegate)handler);
            if ((object)Interlocked.CompareExchange(ref statusChanged, updated, current) != (object)current)
                continue;
            break;
        }
    }

    /// <summary>
    /// Used counts default to zero, so with the short.MaxValue maximums below nothing counts as
    /// used up or exceeded.
    /// </summary>
    public virtual short GetInstancesUsed() => 0;
    public virtual short GetTrialDaysUsed() => 0;
    public virtual short GetUsageCountUsed() => 0;

    public virtual DateTime GetExpirationDate() => DateTime.MaxValue;

    public virtual DateTime GetLastRunDate() => DateTime.MinValue;

    public virtual DateTime GetLastCheckDate() => DateTime.MinValue;

    public string GetLicenseText() => GetLicenseInfo()?.ToString();

    public virtual bool IsOffline() => false;

    public virtual bool IsRevoked() => false;

    /// <summary>
    /// A date counts as set only when strictly between MinValue and MaxValue, so the default
    /// MaxValue means no expiration.
    /// </summary>
    public virtual bool HasExpirationDate()
    {
        lock (syncLock)
        {
            DateTime date = GetExpirationDate();
            return date > DateTime.MinValue && date < DateTime.MaxValue;
        }
    }

    public virtual bool HasMachineCode()
    {
        lock (syncLock)
        {
            byte[] hashCode = GetMachineCode();
            // A missing, empty or all-zero code counts as no machine code, so the default empty
            // array keeps the machine check out of GetStatusFlags.
            return hashCode != null && hashCode.Length != 0 &&
                   !hashCode.All(b => b == 0);
        }
    }

    public virtual bool HasInstanceLimit()
    {
        lock (syncLock)
        {
            short instances = GetMaxInstances();
            // Zero, negatives and short.MaxValue all mean no limit; for example, 5 is a limit but
            // 32767 is not.
            return instances > 0 && instances < short.MaxValue;
        }
    }

    public virtual bool IsInstancesExceeded()
    {
        // True when more are used than allowed: max 5 with 6 used gives -1 and true, while 5 used
        // gives 0 and false.
        lock (syncLock)
            return HasInstanceLimit() && GetMaxInstances() - GetInstancesUsed() < 0;
    }

    public virtual bool HasTrialDaysLimit()
    {
        lock (syncLock)
        {
            short evaluationDays = GetMaxTrialDays();
            return evaluationDays > 0 && evaluationDays < short.MaxValue;
        }
    }

    public virtual bool HasUsageLimit()
    {
        lock (syncLock)
        {
            short usageDays = GetMaxUsageCount();
            return usageDays > 0 && usageDays < short.MaxValue;
        }
    }

    public virtual bool HasExpiryDate()
    {
        lock (syncLock)
        {
            // Tests the abstract GetExpiryDate, whereas HasExpirationDate tests the virtual
            // GetExpirationDate.
            DateTime lastVerifiedAt = GetExpiryDate();
            return lastVerifiedAt > DateTime.MinValue && lastVerifiedAt < DateTime.MaxValue;
        }
    }

    public virtual bool IsUsageExhausted()
    {
        // Only an exact zero remaining counts as exhausted; for example, max 10 with 10 used gives
        // 0 and true.
        lock (syncLock)
            return HasUsageLimit() && GetRemainingUsage() == 0;
    }

    public virtual bool IsValid()
    {
        lock (syncLock)
        {
            var hasReasons = GetStatusFlags();
            // Any flag set other than SignedValidationFailed makes this false.
            return (hasReasons & ~LicenseFlags.SignedValidationFailed) == 0;
        }
    }

    public virtual byte[] GetMachineCode() => Array.Empty<byte>();

    public virtual string GetMachineCodeBase64()
    {
        lock (syncLock)
        {
            var hashCode = GetMachineCode();
            // Null or all-zero codes give an empty string; an empty array also satisfies All and
            // returns empty.
            if (hashCode == null || hashCode.All(b => b == 0))
                return string.Empty;
            return Convert.ToBase64String(hashCode);
        }
    }

    public virtual short GetMaxInstances() => short.MaxValue;
    public virtual short GetMaxTrialDays() => short.MaxValue;
    public virtual short GetMaxUsageCount() => short.MaxValue;
    public virtual IReadOnlyDictionary<string, object> GetCustomData() => customData;

    public virtual string GetLicenseSummary() => GetLicenseInfo()?.ToString();

    public virtual IReadOnlyDictionary<string, object> GetExtendedData() => customData;

    public virtual short GetRemainingInstances()
    {
        // The difference is cast back to short, so max 5 with 2 used gives 3; without a limit the
        // short.MaxValue sentinel comes back.
        lock (syncLock)
            return HasInstanceLimit() ? (short)(GetMaxInstances() - GetInstancesUsed()) : short.MaxValue;
    }

    public virtual short GetRemainingTrialDays()
    {
        lock (syncLock)
            return HasTrialDaysLimit() ? (short)(GetMaxTrialDays() - GetTrialDaysUsed()) : short.MaxValue;
    }

    public virtual short GetRemainingUsage()
    {
        lock (syncLock)
            return HasUsageLimit() ? (short)(GetMaxUsageCount() - GetUsageCountUsed()) : short.MaxValue;
    }

    /// <summary>
    /// Starts from Valid and ORs in one flag per failed check. Usage exhaustion sets Expired, adds
    /// EvaluationExpired for evaluation licenses, and also sets UsageDaysExceeded, which repeats
    /// the same remaining-usage test.
    /// </summary>
    public virtual LicenseFlags GetStatusFlags()
    {
        var reasons = LicenseFlags.Valid;
        if (Debugger.IsAttached)
            reasons |= LicenseFlags.DebuggerDetected;
        if (IsUsageExhausted())
            reasons |= LicenseFlags.Expired;
        if (IsEvaluation() && IsUsageExhausted())
            reasons |= LicenseFlags.EvaluationExpired;
        if (IsInstancesExceeded())
            reasons |= LicenseFlags.InstancesExceeded;
        if (HasUsageLimit() && GetRemainingUsage() == 0)
            reasons |= LicenseFlags.UsageDaysExceeded;
        // IsMachineCodeValid is consulted only when a nonzero machine code exists.
        if (HasMachineCode() && !IsMachineCodeValid())
            reasons |= LicenseFlags.MachineCodeInvalid;
        return reasons;
    }

    public virtual bool IsUnlimited() => false;
    public virtual bool AllowsActivation() => true;
    public virtual bool AllowsValidation() => true;
    public virtual int GetLicenseVersion() => 1;
    internal virtual LicenseType GetLicenseType() => LicenseType.Standard;
    internal virtual LicenseDefinition GetLicenseInfo() => LicenseDefinition.Standard;
    protected object GetSyncLock() => syncLock;
    /// <summary>
    /// Encodes only the first key block; First throws InvalidOperationException if GetKeyBlocks
    /// yields none.
    /// </summary>
    public virtual string GetKeyBase64() => Convert.ToBase64String(GetKeyBlocks().First());
    public virtual bool IsWithinLimit(int value) => false;
    public virtual void Refresh() { }

    protected virtual void OnValidityChanged(bool isValid)
    {
    }

    protected virtual void OnExpired(EventArgs e)
    {
        // The ?. operator reads the field once, so a handler removed by another thread between the
        // check and the call cannot cause a null invoke.
        expired?.Invoke(this, e);
    }

    protected virtual void OnStatusChanged(EventArgs e)
    {
        statusChanged?.Invoke(this, e);
    }
}
