/*
 * Holds a snapshot of license facts read from a ConfigSection: the license definition, the
 * evaluation and expiry flags, and the expiry and support-expiry dates. A delegate supplies the
 * section, and the snapshot changes only when Refresh runs. Until then every property keeps its
 * default value. The public properties are read-only, and the private setters are the only
 * writers.
 */
using System;
using System.Diagnostics;

namespace Rfc1006LibNet.Advanced
{
    internal sealed partial class LicenseState : ILicenseInfo
    {
        /// <summary>
        /// Shared instance whose delegate is bound to InstanceHolder.Shared, so each Refresh asks
        /// that holder's CreateConfigSection for a section.
        /// </summary>
        public static readonly LicenseState DefaultInstance = new LicenseState(new Func<ConfigSection>(LicenseState.InstanceHolder.Shared.CreateConfigSection));

        /// <summary>
        /// Invoked on every Refresh; a null result leaves the current snapshot unchanged.
        /// </summary>
        private readonly Func<ConfigSection> configProvider;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? expiryDate;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? supportExpiryDate;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isEvaluation;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isExpired;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isSupportExpired;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private LicenseDefinition licenseType;

        /// <summary>
        /// The delegate is stored without a null check, so a null argument only fails when Refresh
        /// invokes it.
        /// </summary>
        public LicenseState(Func<ConfigSection> e)
        {
            this.configProvider = e;
        }

        public DateTime? ExpiryDate
        {
            get
            {
                return this.expiryDate;
            }
        }

        private void SetExpiryDate(DateTime? e)
        {
            this.expiryDate = e;
        }

        public DateTime? SupportExpiryDate
        {
            get
            {
                return this.supportExpiryDate;
            }
        }

        private void SetSupportExpiryDate(DateTime? e)
        {
            this.supportExpiryDate = e;
        }

        public bool IsEvaluation
        {
            get
            {
                return this.isEvaluation;
            }
        }

        private void SetIsEvaluation(bool e)
        {
            this.isEvaluation = e;
        }

        public bool IsExpired
        {
            get
            {
                return this.isExpired;
            }
        }

        private void SetIsExpired(bool e)
        {
            this.isExpired = e;
        }

        public bool IsSupportExpired
        {
            get
            {
                return this.isSupportExpired;
            }
        }

        private void SetIsSupportExpired(bool e)
        {
            this.isSupportExpired = e;
        }

        internal LicenseDefinition GetLicenseType()
        {
            return this.licenseType;
        }

        private void SetLicenseType(LicenseDefinition e)
        {
            this.licenseType = e;
        }

        /// <summary>
        /// When the section is null or has no entries, nothing is overwritten and the values from
        /// any earlier Refresh stay in place.
        /// </summary>
        public void Refresh()
        {
            ConfigSection configSection = this.configProvider();
            bool flag = configSection != null;
            if (flag)
            {
                bool flag2 = configSection.GetEntries().Count > 0;
                if (flag2)
                {
                    this.SetLicenseType(configSection.GetLicenseDefinition());
                    this.SetIsEvaluation(configSection.GetIsEvaluation());
                    this.SetIsExpired(configSection.GetIsExpired());
                    this.SetIsSupportExpired(configSection.GetIsSupportExpired());
                    // The expiry date is reset to null when the section has none, so a date from
                    // an earlier Refresh does not carry over.
                    bool flag3 = configSection.HasExpiryDate();
                    if (flag3)
                    {
                        this.SetExpiryDate(new DateTime?(configSection.GetExpiryDate()));
                    }
                    else
                    {
                        this.SetExpiryDate(default(DateTime?));
                    }
                    DateTime? dateTime = this.ExpiryDate;
                    // The evaluation period applies only when there is no explicit expiry date.
                    // For example, 30 evaluation days give today's date at midnight plus 30 days,
                    // counted again from each Refresh call.
                    bool flag4 = dateTime == null && configSection.HasEvaluationPeriod();
                    if (flag4)
                    {
                        this.SetExpiryDate(new DateTime?(DateTime.Now.Date.AddDays(configSection.GetEvaluationDays())));
                    }
                    bool flag5 = configSection.HasSupportExpiryDate();
                    if (flag5)
                    {
                        // Only the support date is cut to its date part; the explicit expiry date
                        // is stored with its time of day.
                        this.SetSupportExpiryDate(new DateTime?(configSection.GetSupportExpiryDate().Date));
                    }
                    else
                    {
                        this.SetSupportExpiryDate(default(DateTime?));
                    }
                }
            }
        }

        public override string ToString()
        {
            LicenseDefinition definition = this.GetLicenseType();
            // Returns the license name followed by a fixed suffix, or a fallback string when no
            // definition is loaded, such as before any successful Refresh.
            return (definition != null) ? (definition.Name + LiteralTable.GetString(-1359459501)) : LiteralTable.GetString(-1359459423);
        }

        /// <summary>
        /// Exposes the stored LicenseDefinition through the interface as ILicenseType.
        /// </summary>
        ILicenseType ILicenseInfo.Type
        {
            get
            {
                return this.GetLicenseType();
            }
        }

        [Serializable]
        private sealed partial class InstanceHolder
        {
            /// <summary>
            /// Single holder that serves as the delegate target for DefaultInstance.
            /// </summary>
            public static readonly LicenseState.InstanceHolder Shared = new LicenseState.InstanceHolder();

            public InstanceHolder()
            {
            }
        }
    }
}
