/*
 * Supplies a read-only wrapper over license lists, and a placeholder license that reports zero
 * ticks, an empty key, no holder, no key blocks, the minimum expiry date and an invalid signature.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

internal sealed class ReadOnlyRecordList : ReadOnlyCollection<LicenseBase> {
	public ReadOnlyRecordList(IList<LicenseBase> list) : base(list) { }
}

internal sealed class NullSignatureInfo : LicenseBase {
	public NullSignatureInfo() { }

	public override long GetLicensedTicks() => 0L;
	public override bool IsEvaluation() => false;
	public override string GetLicenseKey() => string.Empty;
	public override DateTime GetExpiryDate() => DateTime.MinValue;
	public override LicenseHolder GetLicenseHolder() => null;
	/// <summary>
	/// Keeps every flag the base class reports and adds SignatureInvalid, so this placeholder
	/// carries that flag whatever the base returns.
	/// </summary>
	public override LicenseFlags GetStatusFlags() => base.GetStatusFlags() | LicenseFlags.SignatureInvalid;
	public override IEnumerable<byte[]> GetKeyBlocks() => Array.Empty<byte[]>();
	public override bool IsMachineCodeValid() => false;
}
