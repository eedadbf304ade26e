/// <summary>
/// Constants shared by this assembly; the product name here is the caption of every review-mode
/// warning box in this module.
/// </summary>
internal class AFRVersionInfo
{
    public const string CompanyName = "Contoso Systems, Inc.";
    public const string LegalTrademark = "Contoso is a registered trademark of Contoso Systems, Inc.";
    public const string LegalCopyright = "Copyright © Contoso Systems, Inc. 2008-2016";
    public const string ProductName = "Fidelis Reliability";
    public const string VisibleVersionName = "V10";
    public const short CopyrightFrom = 2008;
    public const short CopyrightTo = 2016;
    public const string FileVersion = "36.0.0.1019";
    public const string InternalMajorVersion = "36";
    public const string InternalMinorVersion = "0";
    /// <summary>
    /// Named after the internal major version, so changing that version without this name points at
    /// a different local database instance.
    /// </summary>
    public const string LocalDBInstanceName = "AFRInstance36";
}
