/*
 * Attribute that attaches one text label to a field, read back through GetLabel; a field allows
 * only one.
 */
using System;
using System.Diagnostics;

[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
internal sealed class FieldLabelAttribute : Attribute
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string label;

    public FieldLabelAttribute(string label) => this.label = label;

    public string GetLabel() => label;
}
