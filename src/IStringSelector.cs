/*
 * Contract for updating entries or selecting strings that match a caller-supplied predicate.
 */
using System;
using System.Collections.Generic;

internal interface IStringSelector
{
    void Update(Func<string, bool> predicate);
    IEnumerable<string> Select(Func<string, bool> predicate);
    void Update(Func<string, bool> predicate, string first, string second);
}
