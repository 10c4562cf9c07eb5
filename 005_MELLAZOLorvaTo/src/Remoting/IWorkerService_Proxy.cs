/*
 * Implements the remote worker-service interface as a pass-through. Every interface method invokes
 * a private delegate, and the code that does the actual work attaches to that delegate through the
 * matching ev_ event. Results, return values and out parameters all come from the attached
 * handler. The class derives from MarshalByRefObject, so remote clients call this one instance
 * through a reference rather than a copy. A handler must be attached before the first remote call
 * for its operation arrives.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using MelnoNo.Shared.Common_Classes;
using MELLAZO.LorvaTo.Domain.Data;
using MELLAZO.LorvaTo.Domain.Administration;
using MELLAZO.LorvaTo.Domain.Import;
using MELLAZO.LorvaTo.Interfaces.Remoting;
using MELLAZO.LorvaTo.Domain.Selection;
using MELLAZO.LorvaTo.Interfaces.Cluster;

namespace MELLAZO.LorvaTo.Remoting
{
	public class	IWorkerService_Proxy	: MarshalByRefObject, IWorkerService
	{
		/// <summary>
		/// Returning null gives the object an infinite remoting lease. Without it, the default
		/// lease would expire after idle time and disconnect clients.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			return null; // wait forever
		}


		#region StartDecompression
		/// <summary>
		/// Delegate with the same signature as the interface method. Each operation below repeats
		/// this pattern of delegate type, private field, custom event and forwarding method.
		/// </summary>
		public delegate void	del_StartDecompression(	ModelOwner	owner,
														string		relPath );
		/// <summary>
		/// Null until the first handler is added. It becomes null again once every handler has been
		/// removed.
		/// </summary>
		private del_StartDecompression				_StartDecompression;
		public event del_StartDecompression			ev_StartDecompression
		{
			// Synchronized locks on this instance for add and remove. Concurrent subscriptions
			// therefore cannot lose a handler between reading and replacing the immutable delegate
			// in +=.
			[MethodImpl( MethodImplOptions.Synchronized )]
			add		{	this._StartDecompression	+= value;	}
			[MethodImpl( MethodImplOptions.Synchronized )]
			remove	{	this._StartDecompression	-= value;	}
		}

		public void StartDecompression( ModelOwner		owner,
										string			relPath )
		{
			// The field is read once and then invoked. With no handler this throws
			// NullReferenceException to the remote caller, and exceptions from a handler propagate
			// the same way. Several handlers run in the order they were added.
			this._StartDecompression( owner, relPath );
		}
		#endregion


		#region StartImport
		/// <summary>
		/// Import is qualified with Domain.Import, which is also the namespace name.
		/// </summary>
		public delegate void	del_StartImport( Domain.Import.Import import );
		private del_StartImport		_StartImport;
		public event del_StartImport		ev_StartImport
		{
			[MethodImpl( MethodImplOptions.Synchronized )]
			add		{	this._StartImport	+= value;	}
			[MethodImpl( MethodImplOptions.Synchronized )]
			remove	{	this._StartImport	-= value;	}
		}

		public void StartImport( Domain.Import.Import import )
		{
			// The proxy passes the import object on without inspecting it.
			this._StartImport( import );
		}
		#endregion

		#region CancelImport
		public delegate void	del_CancelImport( long lImportId );
		private del_CancelImport		_CancelImport;
		public event del_CancelImport		ev_CancelImport
		{
			[MethodImpl( MethodImplOptions.Synchronized )]
			add		{	this._CancelImport	+= value;	}
			[MethodImpl( MethodImplOptions.Synchronized )]
			remove	{	this._CancelImport	-= value;	}
		}

		public void CancelImport( long lImportId )
		{
			// The id is forwarded unchecked; whether it matches a running import is left to the
			// handler.
			this._CancelImport( lImportId );
		}
		#endregion

		#region GetImportStatus
		/// <summary>
		/// Status is returned through out parameters. With several handlers attached, each
		/// overwrites them in turn, so the caller receives the values from the last handler.
		/// </summary>
		public delegate void	del_GetImportStatus( long lImportId, out string status, out string details, out float progress );
		private del_GetImportStatus		_GetImportStatus;
		public event del_GetImportStatus		ev_GetImportStatus
		{
			[MethodImpl( MethodImplOptions.Synchronized )]
			add		{	this._GetImportStatus	+= value;	}
			[MethodImpl( MethodImplOptions.Synchronized )]
			remove	{	this._GetImportStatus	-= value;	}
		}

		public void GetImportStatus( long lImportId, out string status, out string details, out float progress )
		{
			// With a single handler, progress is exactly the float that handler assigned; the
			// proxy does not scale or clamp it.
			this._GetImportStatus( lImportId, out status, out details, out progress );
		}
		#endregion

		#region StartExport
		public delegate void	del_StartExport( MELLAZO.LorvaTo.Domain.Export.Export export );
		private del_StartExport		_StartExport;
		public event del_StartExport		ev_StartExport
		{
			[MethodImpl( MethodImplOptions.Synchronized )]
			add		{	this._StartExport	+= value;	}
			[MethodImpl( MethodImplOptions.Synchronized )]
			remove	{	this._StartExport	-= value;	}
		}

		public void StartExport( MELLAZO.LorvaTo.Domain.Export.Export export )
		{
			// Mirrors StartImport: the export object is handed to whatever handler is attached.
			this._StartExport( export );
		}
		#endregion

		#region CancelExport
		public delegate void	del_CancelExport( long lExportId );
		private del_CancelExport		_CancelExport;
		public event del_CancelExport		ev_CancelExport
		{
			[MethodImpl( MethodImplOptions.Synchronized )]
			add		{	this._CancelExport	+= value;	}
			[MethodImpl( MethodImplOptions.Synchronized )]
			remove	{	this._CancelExport	-= value;	}
		}

		public void CancelExport( long lExportId )
		{
			this._CancelExport( lExportId );
		}
		#endregion

		#region GetExportStatus
		/// <summary>
		/// Same out-parameter contract as GetImportStatus: with multiple handlers, the last
		/// handler's values win.
		/// </summary>
		public delegate void	del_GetExportStatus( long lExportId, out string status, out string details, out float progress );
		private del_GetExportStatus		_GetExportStatus;
		public event del_GetExportStatus		ev_GetExportStatus
		{
			[MethodImpl( MethodImplOptions.Synchronized )]
			add		{	this._GetExportStatus	+= value;	}
			[MethodImpl( MethodImplOptions.Synchronized )]
			remove	{	this._GetExportStatus	-= value;	}
		}

		public void GetExportStatus( long lExportId, out string status, out string details, out float progress )
		{
			this._GetExportStatus( lExportId, out status, out details, out progress );
		}
		#endregion


		#region DeleteSet
		/// <summary>
		/// The delegate and event are named DeleteSet, while the interface method is
		/// EmptyOrDeleteSet. Subscribe to ev_DeleteSet to serve that method.
		/// </summary>
		public delegate void	del_DeleteSet(	long				platformDBPkid,
												AbstractSet.SetType	type, 
												string				setname,
												string				ownername,
												bool				bDeleteSet );
		private del_DeleteSet				_DeleteSet;
		public event del_DeleteSet			ev_DeleteSet
		{
			[MethodImpl( MethodImplOptions.Synchronized )]
			add		{	this._DeleteSet	+= value;	}
			[MethodImpl( MethodImplOptions.Synchronized )]
			remove	{	this._DeleteSet	-= value;	}
		}

		/// <summary>
		/// bDeleteSet is passed through unchanged; the proxy itself takes no different path for
		/// true or false.
		/// </summary>
		public void EmptyOrDeleteSet( long				platformDBPkid,
									  AbstractSet.SetType type, 
									  string				setname,
									  string				ownername,
									  bool					bDeleteSet )
		{
			this._DeleteSet( platformDBPkid, type, setname, ownername, bDeleteSet );
		}
		#endregion

		#region RenameSet
		/// <summary>
		/// Unlike deletion, a rename identifies the set by type, name and owner only, without a
		/// platform database key.
		/// </summary>
		public delegate void	del_RenameSet(	AbstractSet.SetType	type, 
												string				setname,
												string				ownername,
												string				strNewName );
		private del_RenameSet			_RenameSet;
		public event del_RenameSet		ev_RenameSet
		{
			[MethodImpl( MethodImplOptions.Synchronized )]
			add		{	this._RenameSet	+= value;	}
			[MethodImpl( MethodImplOptions.Synchronized )]
			remove	{	this._RenameSet	-= value;	}
		}

		public void RenameSet(	AbstractSet.SetType	type, 
								string				setname,
								string				ownername,
								string				strNewName )
		{
			this._RenameSet( type, setname, ownername, strNewName );
		}
		#endregion

		#region DeleteSelection
		/// <summary>
		/// The selection object is forwarded as received.
		/// </summary>
		public delegate void	del_DeleteSelection(	Selection selection );
		private del_DeleteSelection				_DeleteSelection;
		public event del_DeleteSelection		ev_DeleteSelection
		{
			[MethodImpl( MethodImplOptions.Synchronized )]
			add		{	this._DeleteSelection	+= value;	}
			[MethodImpl( MethodImplOptions.Synchronized )]
			remove	{	this._DeleteSelection	-= value;	}
		}

		public void DeleteSelection(	Selection				selection )
		{
			this._DeleteSelection( selection );
		}
		#endregion

		#region GetSemanticMetadata
		/// <summary>
		/// For delegates that return a value, invoking several handlers returns only the last
		/// handler's result, and earlier results are discarded.
		/// </summary>
		public delegate List<SemanticMetadata>	del_GetSemanticMetadata(	ModelOwner		owner,
																			string			setName );
		private del_GetSemanticMetadata					_GetSemanticMetadata;
		public event del_GetSemanticMetadata			ev_GetSemanticMetadata
		{
			[MethodImpl( MethodImplOptions.Synchronized )]
			add		{	this._GetSemanticMetadata	+= value;	}
			[MethodImpl( MethodImplOptions.Synchronized )]
			remove	{	this._GetSemanticMetadata	-= value;	}
		}

		public List<SemanticMetadata>	GetSemanticMetadata(	ModelOwner	owner,
																string		setName )
		{
			// A null list from the handler reaches the caller as null.
			return this._GetSemanticMetadata( owner, setName );
		}
		#endregion

		#region UpdateMetadata
		public delegate void	del_UpdateMetadata(	SemanticMetadata	metadata,
													ModelOwner			owner,
													string				setName );
		private del_UpdateMetadata					_UpdateMetadata;
		public event del_UpdateMetadata				ev_UpdateMetadata
		{
			[MethodImpl( MethodImplOptions.Synchronized )]
			add		{	this._UpdateMetadata	+= value;	}
			[MethodImpl( MethodImplOptions.Synchronized )]
			remove	{	this._UpdateMetadata	-= value;	}
		}

		public void	UpdateMetadata( SemanticMetadata	metadata,
									ModelOwner			owner,
									string				setName )
		{
			this._UpdateMetadata( metadata, owner, setName );
		}
		#endregion

		#region AddSemanticTupel
		/// <summary>
		/// Returns the handler's int unchanged.
		/// </summary>
		public delegate int		del_AddSemanticTupel(	ModelOwner						owner,
														string							setName,
														string							hookBuildingId,
														double[]						hookPoint,
														List<Pair<string>>				column_value );
		private del_AddSemanticTupel						_AddSemanticTupel;
		public event del_AddSemanticTupel					ev_AddSemanticTupel
		{
			[MethodImpl( MethodImplOptions.Synchronized )]
			add		{	this._AddSemanticTupel	+= value;	}
			[MethodImpl( MethodImplOptions.Synchronized )]
			remove	{	this._AddSemanticTupel	-= value;	}
		}

		public int		AddSemanticTupel(	ModelOwner			owner,
											string				setName,
											string				hookBuildingId,
											double[]			hookPoint,
											List<Pair<string>>	column_value )
		{
			// The proxy adds no interpretation of the returned int; its meaning is set by the
			// handler.
			return this._AddSemanticTupel( owner, setName, hookBuildingId, hookPoint, column_value );
		}
		#endregion

		#region UpdateSemanticTupel
		public delegate void	del_UpdateSemanticTupel(	ModelOwner			owner,
															string				setName,
															string				hookBuildingId,
															double[]			hookPoint,
															List<Pair<string>>	column_value );
		private del_UpdateSemanticTupel						_UpdateSemanticTupel;
		public event del_UpdateSemanticTupel				ev_UpdateSemanticTupel
		{
			[MethodImpl( MethodImplOptions.Synchronized )]
			add		{	this._UpdateSemanticTupel	+= value;	}
			[MethodImpl( MethodImplOptions.Synchronized )]
			remove	{	this._UpdateSemanticTupel	-= value;	}
		}

		public void		UpdateSemanticTupel(	ModelOwner			owner,
												string				setName,
												string				hookBuildingId,
												double[]			hookPoint,
												List<Pair<string>>	column_value )
		{
			this._UpdateSemanticTupel( owner, setName, hookBuildingId, hookPoint, column_value );
		}
		#endregion

		#region GetSemanticTupel
		/// <summary>
		/// column_value is filled by the handler through the out parameter; the proxy creates no
		/// list of its own.
		/// </summary>
		public delegate void	del_GetSemanticTupel(	ModelOwner				owner,
														string					setName,
														string					hookBuildingId,
														double[]				hookPoint,
														out List<Pair<string>>	column_value );
		private del_GetSemanticTupel					_GetSemanticTupel;
		public event del_GetSemanticTupel				ev_GetSemanticTupel
		{
			[MethodImpl( MethodImplOptions.Synchronized )]
			add		{	this._GetSemanticTupel	+= value;	}
			[MethodImpl( MethodImplOptions.Synchronized )]
			remove	{	this._GetSemanticTupel	-= value;	}
		}

		public void		GetSemanticTupel(	ModelOwner			owner,
											string				setName,
											string				hookBuildingId,
											double[]			hookPoint,
											out List<Pair<string>>	column_value )
		{
			this._GetSemanticTupel( owner, setName, hookBuildingId, hookPoint, out column_value );
		}
		#endregion

		#region DeleteMetadataColumns
		/// <summary>
		/// Returns the handler's int unchanged.
		/// </summary>
		public delegate int		del_DeleteMetadataColumns(	ModelOwner		owner,
															string			setName,
															string[]		columnNames );
		private del_DeleteMetadataColumns						_DeleteMetadataColumns;
		public event del_DeleteMetadataColumns					ev_DeleteMetadataColumns
		{
			[MethodImpl( MethodImplOptions.Synchronized )]
			add		{	this._DeleteMetadataColumns	+= value;	}
			[MethodImpl( MethodImplOptions.Synchronized )]
			remove	{	this._DeleteMetadataColumns	-= value;	}
		}

		public int		DeleteMetadataColumns(	ModelOwner		owner,
												string			setName,
												string[]		columnNames )
		{
			return this._DeleteMetadataColumns( owner, setName, columnNames );
		}
		#endregion

		#region AddMetadataColumns
		/// <summary>
		/// columnNames and columnCategories are separate lists passed as they are. Nothing here
		/// checks that they have the same length.
		/// </summary>
		public delegate int		del_AddMetadataColumns(	ModelOwner						owner,
														string							setName,
														List<string>					columnNames,
														List<SemanticMetadataCategory>	columnCategories,
														MelnoNo.Shared.Semantic.AttributeHookType	attributeHookType );
		private del_AddMetadataColumns								_AddMetadataColumns;
		public event del_AddMetadataColumns							ev_AddMetadataColumns
		{
			[MethodImpl( MethodImplOptions.Synchronized )]
			add		{	this._AddMetadataColumns	+= value;	}
			[MethodImpl( MethodImplOptions.Synchronized )]
			remove	{	this._AddMetadataColumns	-= value;	}
		}

		public int		AddMetadataColumns(	ModelOwner			owner,
											string				setName,
											List<string>		columnNames,
											List<SemanticMetadataCategory>		columnCategories,
											MelnoNo.Shared.Semantic.AttributeHookType	attributeHookType )
		{
			// attributeHookType is forwarded to the handler without change.
			return this._AddMetadataColumns( owner, setName, columnNames, columnCategories, attributeHookType );
		}
		#endregion

		#region DeleteSemanticTupel
		/// <summary>
		/// hookBuildingIds and hookPoints are forwarded as given. The handler decides how the two
		/// arrays relate.
		/// </summary>
		public delegate int		del_DeleteSemanticTupel(	ModelOwner			owner,
															string				setName,
															string[]			hookBuildingIds,
															double[][]			hookPoints );
		private del_DeleteSemanticTupel						_DeleteSemanticTupel;
		public event del_DeleteSemanticTupel				ev_DeleteSemanticTupel
		{
			[MethodImpl( MethodImplOptions.Synchronized )]
			add		{	this._DeleteSemanticTupel	+= value;	}
			[MethodImpl( MethodImplOptions.Synchronized )]
			remove	{	this._DeleteSemanticTupel	-= value;	}
		}
		public int		DeleteSemanticTupel(	ModelOwner			owner,
												string				setName,
												string[]			hookBuildingIds,
												double[][]			hookPoints )
		{
			// Returns the handler's int unchanged.
			return this._DeleteSemanticTupel( owner, setName, hookBuildingIds, hookPoints );
		}
		#endregion

		#region GetSemanticPreviewer
		/// <summary>
		/// maxRecordCount is only forwarded; the proxy does not cap the rows in previewData itself.
		/// </summary>
		public delegate void	del_GetSemanticPreviewer(	ModelOwner						owner,
															string							inputFile,
															char							delimiter,
															int								maxRecordCount,
															out List<string>				columns,
															out int							recordCount,
															out List<List<string>>			previewData );
		private del_GetSemanticPreviewer				_GetSemanticPreviewer;
		public event del_GetSemanticPreviewer			ev_GetSemanticPreviewer
		{
			[MethodImpl( MethodImplOptions.Synchronized )]
			add		{	this._GetSemanticPreviewer	+= value;	}
			[MethodImpl( MethodImplOptions.Synchronized )]
			remove	{	this._GetSemanticPreviewer	-= value;	}
		}
		public void		GetSemanticPreviewer(	ModelOwner			owner,
												string				inputFile,
												char				delimiter,
												int					maxRecordCount,
												out List<string>	columns,
												out int				recordCount,
												out List<List<string>>		previewData )
		{
			// All three out values (columns, recordCount, previewData) come from one handler call.
			// recordCount is set independently of previewData.
			this._GetSemanticPreviewer( owner, inputFile, delimiter, maxRecordCount, out columns, out recordCount, out previewData );
		}
		#endregion

		#region GetSemanticPreviewerSet
		/// <summary>
		/// Variant that identifies the owner by name rather than by ModelOwner, and restricts the
		/// preview to the listed columns.
		/// </summary>
		public delegate void	del_GetSemanticPreviewerSet(	string							ownername,
																string							setname,
																List<string>					columnNames,
																int								maxRecordCount,
																out List<string>				columns,
																out int							recordCount,
																out List<List<string>>			previewData );
		private del_GetSemanticPreviewerSet				_GetSemanticPreviewerSet;
		public event del_GetSemanticPreviewerSet			ev_GetSemanticPreviewerSet
		{
			[MethodImpl( MethodImplOptions.Synchronized )]
			add		{	this._GetSemanticPreviewerSet	+= value;	}
			[MethodImpl( MethodImplOptions.Synchronized )]
			remove	{	this._GetSemanticPreviewerSet	-= value;	}
		}
		public void		GetSemanticPreviewerSet(	string				ownername,
													string				setname,
													List<string>		columnNames,
													int					maxRecordCount,
													out List<string>	columns,
													out int				recordCount,
													out List<List<string>>		previewData )
		{
			this._GetSemanticPreviewerSet( ownername, setname, columnNames, maxRecordCount, out columns, out recordCount, out previewData );
		}
		#endregion

		#region GetSemanticAll
		/// <summary>
		/// Pairs each returned column name with its category, and takes a category list that is
		/// passed to the handler as a filter.
		/// </summary>
		public delegate void	del_GetSemanticAll(	string										ownername,
													string										setname,
													List<SemanticMetadataCategory>				metadataCategoryFilter,
													out List<Pair<string, SemanticMetadataCategory>>	columns,
													out int										recordCount,
													out List<List<string>>						allData );
		private del_GetSemanticAll								_GetSemanticAll;
		public event del_GetSemanticAll							ev_GetSemanticAll
		{
			[MethodImpl( MethodImplOptions.Synchronized )]
			add		{	this._GetSemanticAll	+= value;	}
			[MethodImpl( MethodImplOptions.Synchronized )]
			remove	{	this._GetSemanticAll	-= value;	}
		}
		public void		GetSemanticAll(	string										ownername,
										string										setname,
										List<SemanticMetadataCategory>				metadataCategoryFilter,
										out List<Pair<string, SemanticMetadataCategory>>	columns,
										out int										recordCount,
										out List<List<string>>						allData )
		{
			// allData, columns and recordCount are all produced by the handler; the proxy does no
			// paging or filtering.
			this._GetSemanticAll( ownername, setname, metadataCategoryFilter, out columns, out recordCount, out allData );
		}
		#endregion

		#region GetOverlayPrototypes
		/// <summary>
		/// Returns the handler's list for the given owner and id filter. With several handlers,
		/// only the last list is returned.
		/// </summary>
		public delegate List<IOverlayPrototype>	del_GetOverlayPrototypes( string ownername, string idFilter );
		private del_GetOverlayPrototypes		_GetOverlayPrototypes;
		public event del_GetOverlayPrototypes	ev_GetOverlayPrototypes
		{
			[MethodImpl( MethodImplOptions.Synchronized )]
			add		{	this._GetOverlayPrototypes	+= value;	}
			[MethodImpl( MethodImplOptions.Synchronized )]
			remove	{	this._GetOverlayPrototypes	-= value;	}
		}
		public List<IOverlayPrototype> GetOverlayPrototypes( string ownername, string idFilter )
		{
			return this._GetOverlayPrototypes( ownername, idFilter );
		}
		#endregion

		#region UpdateOverlayPrototypes
		public delegate void	del_UpdateOverlayPrototypes( string ownername, List<IOverlayPrototype> list );
		private del_UpdateOverlayPrototypes		_UpdateOverlayPrototypes;
		/// <summary>
		/// The public event name is spelled ev_UpdateOverlayPrototyes, so subscribers must use that
		/// exact spelling.
		/// </summary>
		public event del_UpdateOverlayPrototypes	ev_UpdateOverlayPrototyes
		{
			[MethodImpl( MethodImplOptions.Synchronized )]
			add		{	this._UpdateOverlayPrototypes	+= value;	}
			[MethodImpl( MethodImplOptions.Synchronized )]
			remove	{	this._UpdateOverlayPrototypes	-= value;	}
		}
		public void UpdateOverlayPrototypes( string ownername, List<IOverlayPrototype> list )
		{
			this._UpdateOverlayPrototypes( ownername, list );
		}
		#endregion
		
		#region DeleteOverlayPrototypes
		/// <summary>
		/// The handler's DeleteOverlayPrototypesReturnValue is returned to the caller as is.
		/// </summary>
		public delegate DeleteOverlayPrototypesReturnValue	del_DeleteOverlayPrototypes( string ownername, List<string> ids );
		private del_DeleteOverlayPrototypes		_DeleteOverlayPrototypes;
		public event del_DeleteOverlayPrototypes	ev_DeleteOverlayPrototypes
		{
			[MethodImpl( MethodImplOptions.Synchronized )]
			add		{	this._DeleteOverlayPrototypes	+= value;	}
			[MethodImpl( MethodImplOptions.Synchronized )]
			remove	{	this._DeleteOverlayPrototypes	-= value;	}
		}
		
		public DeleteOverlayPrototypesReturnValue DeleteOverlayPrototypes( string ownername, List<string> ids )
		{
			return this._DeleteOverlayPrototypes( ownername, ids );
		}
		#endregion

		#region TestConnection
		/// <summary>
		/// The operation takes no arguments and returns nothing. A call succeeds only if a handler
		/// is attached and returns without throwing, so it exercises both the remoting channel and
		/// the handler side.
		/// </summary>
		public delegate void			del_TestConnection();
		private			del_TestConnection	_TestConnection;
		public event	del_TestConnection	ev_TestConnection
		{
			[MethodImpl( MethodImplOptions.Synchronized )]
			add		{	this._TestConnection	+= value;	}
			[MethodImpl( MethodImplOptions.Synchronized )]
			remove	{	this._TestConnection	-= value;	}
		}

		public void	TestConnection()
		{
			// With no handler attached, this call fails with NullReferenceException rather than
			// reporting success.
			this._TestConnection();
		}
		#endregion

	}
}
