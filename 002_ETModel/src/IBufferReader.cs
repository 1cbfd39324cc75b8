/*
 * Reads the next value of type T; T is covariant, so for reference types a reader of a derived
 * type serves where a base-type reader is expected.
 */
using System.Buffers;
using System.Runtime.CompilerServices;
// ReSharper disable UseNullableStrings

namespace ETModel
{
    public interface IBufferReader<out T>
    {
        T ReadValue();
    }
}
