/*
 * Records which element scopes a subclass is inside as bits of one mask; Enter and Leave must pair
 * per identifier, else they throw.
 */
using System;

namespace MELLAZO.GMLParser
{
    abstract class SimpleBitMaskGMLHandler : SimpleGMLHandler
    {
        uint m_BitMask;

        protected SimpleBitMaskGMLHandler(CityModel model, IGMLParserChunkReceiver receiver, ISaveXMLSwitcher switcher, bool bSaveOtherTags)
            : base(model, receiver, switcher, bSaveOtherTags)
        {
        }

        protected void Enter(UInt32 identifier)
        {
            if (IsIn(identifier))
            {
                throw new GMLParserException("Trying enter, but already entered identifier: " + identifier);
            }
            // Reached only when no bit of identifier is set yet.
            m_BitMask |= identifier;
        }

        protected void Leave(UInt32 identifier)
        {
            if (!IsIn(identifier))
            {
                throw new GMLParserException("Trying leave, but didn't enter identifier: " + identifier);
            }
            // Clears all of identifier's bits, even if only some were set.
            m_BitMask &= ~identifier;
        }

        protected bool IsIn(UInt32 identifier)
        {
            // Any shared bit counts, so identifier 0 is never in.
            return (m_BitMask & identifier) != 0;
        }
    }
}
