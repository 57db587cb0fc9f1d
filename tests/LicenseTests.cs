/*
 * Checks LicenseBase's status rules through a test subclass whose limits, usage, evaluation mark
 * and machine code are set per test, with Flags overriding the computed result when given. The
 * tests pin where limits count as exceeded, which flags combine, which flag leaves a licence
 * valid, how an all-zero machine code is treated, and that the unsigned licence refuses a
 * FrameReader.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Xunit;

public class LicenseTests
{
    /// <summary>
    /// A licence whose limits, usage and machine code the test sets.
    /// </summary>
    private sealed class LimitedLicense : LicenseBase
    {
        /// <summary>
        /// Limits start at short.MaxValue and usage at zero, so no limit trips unless a test lowers
        /// it.
        /// </summary>
        public short MaxInstances = short.MaxValue, InstancesUsed, MaxUsage = short.MaxValue, UsageUsed;
        public bool Evaluation;
        public byte[] MachineCode = Array.Empty<byte>();
        public LicenseFlags? Flags;

        public override long GetLicensedTicks() => 0L;
        public override bool IsEvaluation() => Evaluation;
        public override string GetLicenseKey() => string.Empty;
        public override DateTime GetExpiryDate() => DateTime.MinValue;
        public override LicenseHolder GetLicenseHolder() => null;
        public override IEnumerable<byte[]> GetKeyBlocks() => Array.Empty<byte[]>();
        /// <summary>
        /// Always false, so a machine code with a nonzero byte yields MachineCodeInvalid, as the
        /// last machine-code assertion shows.
        /// </summary>
        public override bool IsMachineCodeValid() => false;
        public override short GetMaxInstances() => MaxInstances;
        public override short GetInstancesUsed() => InstancesUsed;
        public override short GetMaxUsageCount() => MaxUsage;
        public override short GetUsageCountUsed() => UsageUsed;
        public override byte[] GetMachineCode() => MachineCode;
        public override LicenseFlags GetStatusFlags() => Flags ?? base.GetStatusFlags();
    }

    [Fact]
    public void CreatingAFrameReaderIsRefusedWithoutALicence()
    {
        Assert.Throws<LicenseException>(() => new FrameReader());
    }

    [Fact]
    public void InstanceLimitIsExceededOnlyPastTheMaximum()
    {
        // At the limit nothing is exceeded: 5 of 5 leaves 0 remaining; 6 of 5 gives -1 and the
        // InstancesExceeded flag alone.
        var license = new LimitedLicense { MaxInstances = 5, InstancesUsed = 5 };
        Assert.False(license.IsInstancesExceeded());
        Assert.Equal(0, license.GetRemainingInstances());

        license.InstancesUsed = 6;
        Assert.True(license.IsInstancesExceeded());
        Assert.Equal(-1, license.GetRemainingInstances());
        Assert.Equal(LicenseFlags.InstancesExceeded, license.GetStatusFlags());
    }

    [Fact]
    public void ExhaustedUsageExpiresTheLicence()
    {
        var license = new LimitedLicense { MaxUsage = 3, UsageUsed = 3 };
        // Reaching the usage maximum, 3 of 3, already sets Expired with UsageDaysExceeded; an
        // evaluation licence adds EvaluationExpired.
        Assert.Equal(LicenseFlags.Expired | LicenseFlags.UsageDaysExceeded, license.GetStatusFlags());

        license.Evaluation = true;
        Assert.Equal(LicenseFlags.Expired | LicenseFlags.UsageDaysExceeded | LicenseFlags.EvaluationExpired, license.GetStatusFlags());
    }

    [Fact]
    public void AnyFlagButSignedValidationFailedMakesALicenceInvalid()
    {
        // SignedValidationFailed alone still counts as valid; adding any other flag does not, and
        // the unsigned licence reports SignatureInvalid.
        Assert.True(new LimitedLicense { Flags = LicenseFlags.SignedValidationFailed }.IsValid());
        Assert.False(new LimitedLicense { Flags = LicenseFlags.SignedValidationFailed | LicenseFlags.MachineCodeInvalid }.IsValid());
        Assert.False(new NullSignatureInfo().IsValid());
        Assert.Equal(LicenseFlags.SignatureInvalid, new NullSignatureInfo().GetStatusFlags());
    }

    [Fact]
    public void AnAllZeroMachineCodeIsNoBinding()
    {
        var license = new LimitedLicense { MachineCode = new byte[4] };
        Assert.False(license.HasMachineCode());
        Assert.Equal(string.Empty, license.GetMachineCodeBase64());

        license.MachineCode = new byte[] { 0, 1 };
        Assert.Equal(LicenseFlags.MachineCodeInvalid, license.GetStatusFlags());
        // Bytes 0 and 1 encode as AAE=, standard Base64 with one padding sign.
        Assert.Equal("AAE=", license.GetMachineCodeBase64());
    }

    [Fact]
    public void KeyBase64WithoutKeyBlocksThrows()
    {
        Assert.Throws<InvalidOperationException>(() => new NullSignatureInfo().GetKeyBase64());
    }
}
