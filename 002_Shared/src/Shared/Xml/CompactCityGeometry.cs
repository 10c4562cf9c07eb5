/*
 * Maps a CompactCityGeometry XML root with no namespace, holding a 32-bit-index flag and a
 * TileList, and labels an instance by the tile's block indices.
 */
using System;
using System.Xml.Serialization;

namespace Shared.XML
{
    [Serializable]
	[XmlRoot(Namespace = "", IsNullable = false)]
	[XmlType(AnonymousType = true)]
	[System.ComponentModel.DesignerCategory("code")]
    public class CompactCityGeometry
    {
        TileList m_TileList;
        bool m_bUse32BitIndices;

        public bool use32BitIndices
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return this.m_bUse32BitIndices; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { this.m_bUse32BitIndices = value; }
        }

        public TileList TileList
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return this.m_TileList; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { this.m_TileList = value; }
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override string ToString()
        {
            // With a TileList whose BlockIndexX is 12 and BlockIndexZ is 7, this gives "12/7";
            // without a TileList it falls back to Object.ToString, the full type name.
            return this.TileList != null ? this.TileList.BlockIndexX + "/" + this.TileList.BlockIndexZ : base.ToString();
        }
    }
}
