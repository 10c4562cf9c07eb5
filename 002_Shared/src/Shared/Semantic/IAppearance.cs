/*
 * An appearance groups its member entries under a Theme string.
 */
using System;

namespace Shared.Semantic
{
    public interface IAppearance : IGml, IProperty
    {
        String Theme { get; }
        IAppearanceMember[] Member { get; }
    }
}
