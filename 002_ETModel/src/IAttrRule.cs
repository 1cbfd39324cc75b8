/*
 * Disposable rule holding an int Value and testing whether a given int matches it.
 */
using System;

namespace ETModel
{
    public interface IAttrRule : IDisposable
    {
        int Value { get; }

        bool IsMatchRule(int value);
    }
}
