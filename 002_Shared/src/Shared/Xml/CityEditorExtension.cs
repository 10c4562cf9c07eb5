/*
 * Maps each export format value to a file extension and a display name, and joins the two into a
 * file-dialog filter string. TryGetFileFilter asks for the display name first and the extension
 * only if that succeeds; if either lookup fails, the filter is null and the result is false. A
 * value with no case here stops in an attached debugger before returning false, so a format
 * missing from these switches shows up while debugging.
 */
using System.Runtime.CompilerServices;

namespace Shared.XML
{
	public static class CityEditorExtension
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool TryGetFileFilter(this CityEditorImporterSettings.EExportFormat format, out string filter)
		{
			if (TryGetFormatDisplayName(format, out var displayName) && TryGetExtension(format, out var extension))
			{
				// The dotted extension is built once and reused for both the label half and the
				// pattern half of the filter.
				var dottedExtension = "." + extension;
				// Gives "description|pattern", the pair form .NET file dialogs use in Filter; for
				// Wavefront this yields "OBJ Wavefront 3D Model(*.obj)|*.obj", with no space
				// before the parenthesis.
				filter = displayName + "(*" + dottedExtension + ")|*" + dottedExtension;
				return true;
			}
			filter = null;
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool TryGetExtension(this CityEditorImporterSettings.EExportFormat format, out string extension)
		{
			switch (format)
			{
				case CityEditorImporterSettings.EExportFormat.SketchUp:
					extension = "skp";
					break;
				case CityEditorImporterSettings.EExportFormat.ThreeDeeEss:
					extension = "3ds";
					break;
				case CityEditorImporterSettings.EExportFormat.Wavefront:
					extension = "obj";
					break;
				case CityEditorImporterSettings.EExportFormat.OpenInventor:
					extension = "iv";
					break;
				case CityEditorImporterSettings.EExportFormat.Ac3d:
					extension = "ac";
					break;
				case CityEditorImporterSettings.EExportFormat.OsgBinary:
					extension = "osgb";
					break;
				case CityEditorImporterSettings.EExportFormat.OsgAscii:
					extension = "osgt";
					break;
				case CityEditorImporterSettings.EExportFormat.Fbx:
					extension = "fbx";
					break;
				case CityEditorImporterSettings.EExportFormat.ThreeDManufacturingFormat:
					extension = "3mf";
					break;
				case CityEditorImporterSettings.EExportFormat.STereoLithography:
					extension = "stl";
					break;
				default:
					// Without a debugger attached this just falls through to return false, so
					// unknown formats never throw.
					if (System.Diagnostics.Debugger.IsAttached)
					{
						System.Diagnostics.Debugger.Break();
					}
					extension = null;
					return false;
			}
			// Reached only after a listed case has set the extension.
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool TryGetFormatDisplayName(this CityEditorImporterSettings.EExportFormat format, out string text)
		{
			switch (format)
			{
				case CityEditorImporterSettings.EExportFormat.SketchUp:
					text = "SKP Google SketchUp";
					break;
				case CityEditorImporterSettings.EExportFormat.ThreeDeeEss:
					text = "3DS 3D Studio";
					break;
				case CityEditorImporterSettings.EExportFormat.Wavefront:
					text = "OBJ Wavefront 3D Model";
					break;
				case CityEditorImporterSettings.EExportFormat.OpenInventor:
					text = "IV OpenInventor Model";
					break;
				case CityEditorImporterSettings.EExportFormat.Ac3d:
					text = "AC AC3D Model";
					break;
				case CityEditorImporterSettings.EExportFormat.OsgBinary:
					text = "OSG Open Scene Graph Binary";
					break;
				case CityEditorImporterSettings.EExportFormat.OsgAscii:
					text = "OSGT Open Scene Graph Ascii";
					break;
				case CityEditorImporterSettings.EExportFormat.Fbx:
					text = "FBX Autodesk Interchange Model";
					break;
				case CityEditorImporterSettings.EExportFormat.ThreeDManufacturingFormat:
					text = "3MF 3D Manufacturing Format";
					break;
				case CityEditorImporterSettings.EExportFormat.STereoLithography:
					text = "STL STereoLithography Model";
					break;
				default:
					// Same rule as the extension lookup: it breaks only under a debugger, and
					// callers otherwise get null and false.
					if (System.Diagnostics.Debugger.IsAttached)
					{
						System.Diagnostics.Debugger.Break();
					}
					text = null;
					return false;
			}
			return true;
		}
	}
}
