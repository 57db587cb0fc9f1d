/*
 * Pairs a getter delegate with a setter delegate so that one struct can read and write a value,
 * either with no argument or keyed by one argument.
 */
using System;
using System.Diagnostics;

internal static class DelegatePairs
{
    public struct FuncActionPair<T0>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Func<T0> getter;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Action<T0> setter;

        internal FuncActionPair(Func<T0> getter, Action<T0> setter)
        {
            this.getter = getter;
            this.setter = setter;
        }

        public readonly Func<T0> GetFunc() => getter;

        /// <summary>
        /// True only when there is a getter and no setter; a pair with neither delegate is not
        /// get-only.
        /// </summary>
        public bool IsGetOnly() => GetFunc() != null && GetAction() == null;

        public readonly Action<T0> GetAction() => setter;

        /// <summary>
        /// Throws NullReferenceException when the getter is null, as in a default-constructed pair.
        /// </summary>
        public T0 GetValue() => GetFunc().Invoke();

        public void SetValue(T0 value)
        {
            GetAction().Invoke(value);
        }
    }

    public struct TwoArgFuncActionPair<T0, T1>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Func<T0, T1> getter;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Action<T0, T1> setter;

        internal TwoArgFuncActionPair(Func<T0, T1> getter, Action<T0, T1> setter)
        {
            this.getter = getter;
            this.setter = setter;
        }

        public readonly Func<T0, T1> GetFunc() => getter;

        public bool IsGetOnly() => GetFunc() != null && GetAction() == null;

        public readonly Action<T0, T1> GetAction() => setter;

        /// <summary>
        /// Here T0 is the key argument and T1 is the value, so GetValue(arg) returns T1 and
        /// SetValue(arg, value) passes both to the setter.
        /// </summary>
        public T1 GetValue(T0 arg) => GetFunc().Invoke(arg);

        public void SetValue(T0 arg, T1 value)
        {
            GetAction().Invoke(arg, value);
        }
    }
}
