/// <summary>
/// The definition of a licence type; its text is the type's name.
/// </summary>
internal sealed class LicenseDefinition
{
    /// <summary>
    /// The Standard type, the one LicenseBase reports.
    /// </summary>
    public static readonly LicenseDefinition Standard = new LicenseDefinition(LicenseType.Standard);

    private readonly LicenseType type;

    public LicenseDefinition(LicenseType type) => this.type = type;

    public override string ToString() => type.ToString();
}
