/*
 * Read-only views of a license: optional expiry and support-expiry dates, evaluation and expiry
 * flags, and a type with a name and description.
 */
using System;

namespace Rfc1006LibNet.Advanced
{
    public interface ILicenseInfo
    {
        DateTime? ExpiryDate { get; }
        DateTime? SupportExpiryDate { get; }
        bool IsEvaluation { get; }
        bool IsExpired { get; }
        bool IsSupportExpired { get; }
        ILicenseType Type { get; }
    }

    public interface ILicenseType
    {
        string Name { get; }
        string Description { get; }
    }
}
