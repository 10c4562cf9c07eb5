/*
 * Declares a contract that reduces an input list of triangles to one TIN part.
 */
namespace MELLAZO.LorvaTo.Import
{
	using MelnoNo.Shared.Common_Interfaces;
	using System.Collections.Generic;

	public interface ICoarser
	{
	    MELLAZO.LorvaTo.Import.GeometryClasses.GeomTinPart CoarseData(IList<ITriangle> inputTri);
	}
}
