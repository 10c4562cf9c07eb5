/*
 * A sequence whose items can also be read and written by integer position.
 */
using System.Collections.Generic;

namespace MELLAZO.LorvaTo.Domain.Data
{
    public interface IIndexAndEnumerableable<T> : IEnumerable<T>
    {
        T this[int i] { get; set; }
    }
}
