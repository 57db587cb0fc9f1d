using System.ComponentModel;

namespace Rfc1006LibNet.Advanced
{
    /// <summary>
    /// The licence check. No signed licence is read, so the licence in force is the unsigned one.
    /// </summary>
    internal static class Licenser
    {
        private static readonly LicenseBase current = new NullSignatureInfo();

        /// <summary>
        /// Throws LicenseException for T unless the licence in force is valid.
        /// </summary>
        public static void Perform<T>(T instance, LicenseFeature[] features)
        {
            if (!current.IsValid())
                throw new LicenseException(typeof(T), instance);
        }
    }
}
