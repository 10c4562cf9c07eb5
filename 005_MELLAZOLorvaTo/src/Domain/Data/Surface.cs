/*
 * A building surface whose constructors differ in how Id, pkId and Type are filled. One generates
 * a prefixed GUID id with the unknown-type marker, one takes the caller's values, and one copies
 * another surface's id, type and buffers. pkId is derived from the building's GetChildId for the
 * chosen id.
 */
using System;
using MelnoNo.Shared.Common_Interfaces;
using MelnoNo.Shared;

namespace MELLAZO.LorvaTo.Domain.Data
{
	public class Surface : AbstractSurface<BuildingSetCommon, Building>
	{
		protected	Surface()
			:	base( null )
		{
		}

		public	Surface( Building building )
			:	base( building )
		{
			this.Building			= building;
			// Prefix plus a new GUID gives each generated surface a distinct id even when no id is
			// known.
			this.Id					= AbstractSurface.c_strNoIdPrefix + Guid.NewGuid();
			if ( building != null )
				this.pkId			= building.GetChildId( this.Id );
			this.Type				= AbstractSurface.c_strNoType;
		}

		public	Surface( Building building, string strId, string strType )
			:	base( building )
		{
			// A null or empty strId leaves Id and pkId unset, and an empty strType leaves Type
			// unset.
			if ( strId != null && strId.Length > 0 )
			{
				this.Id				= strId;
				if ( building != null )
					this.pkId		= building.GetChildId( this.Id );
			}
			if ( strType != null && strType.Length > 0 )
				this.Type			= strType;
		}

		public	Surface( Surface cpy, Building building )
			:	base( building )
		{
			this.Building			= building;
			this.Id					= cpy.Id;
			this.Type				= cpy.Type;
			// This constructor calls GetChildId without a null check, so building must not be null
			// here.
			this.pkId				= building.GetChildId( this.Id );
			// The byte arrays are shared by reference with cpy, not cloned. Material, Texture and
			// TextureRes are not copied.
			this.Vertices			= cpy.Vertices;
			this.InteriorSeperator	= cpy.InteriorSeperator;
			this.Indices			= cpy.Indices;
		}
	}
}
