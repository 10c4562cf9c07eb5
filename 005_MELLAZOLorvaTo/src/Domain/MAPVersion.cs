/*
 * Records which schema version a platform database or an owner database is at, and lists the SQL
 * and delegate work that brings it to the newest version. Two nested static registries each hold
 * one update object per step in an array whose slot k moves a database from version k to k+1, with
 * slot 0 left empty. Each array is filled lazily on the first call to its getter. The getter then
 * walks from the stored DBVersion up to the registry's current-version constant and flattens each
 * step's SQL strings and delegates into one ordered list of pairs. The static factory methods
 * build a record describing the newest platform or owner version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using MelnoNo.Shared.Common_Classes;
using MelnoNo.Shared.Common_Interfaces.Delegates;

using MELLAZO.LorvaTo.Cluster;

using NHibernate.Mapping.Attributes;

namespace MELLAZO.LorvaTo.Domain
{
	/// <summary>
	/// NHibernate attributes map this class to the mapversion table in the public schema. Lazy =
	/// false makes NHibernate load instances directly rather than through a lazy proxy. One
	/// instance describes one database's type, schema version number and time of last update.
	/// </summary>
	[Class(Lazy = false, Schema = "public", Table = "mapversion")]
	public class MAPVersion
	{
		#region PUBLIC PROPERTIES

		/// <summary>
		/// Time of the last schema update. For records built by the factory methods it is the
		/// registry's fixed date, which is set by hand and not derived from the steps. ToString
		/// prints it in short date form.
		/// </summary>
		[Property(Column = "lastupdated")]
		public virtual DateTime LastUpdated
		{
			get;
			set;
		}

		/// <summary>
		/// Schema version the described database is at. Both update getters start their walk at
		/// this index, so a platform database stored at 30 still has steps 30, 31 and 32 to run.
		/// The factory methods set it to the current constant, which makes the walk empty.
		/// </summary>
		[Property(Column = "dbversion")]
		public virtual int DBVersion
		{
			get;
			set;
		}

		/// <summary>
		/// Set to PlatformDB or OwnerDB by the factory methods. The setter is protected internal,
		/// so only this assembly and derived types can assign it.
		/// </summary>
		[Property(Column = "dbtype")]
		public virtual string DBType
		{
			get;
			protected internal set;
		}

		#endregion PUBLIC PROPERTIES

		#region INTERNAL CONTROL CLASSES FROM PLATFORM-DBVERSION TO PLATFORM-DBVERSION

		/// <summary>
		/// Registry of platform database steps. The array length equals CURRENT_PLATFORMDBVERSION
		/// and slot k holds the step from k to k+1. Adding a step therefore means raising the
		/// constant, adding one assignment to FillPlatformVersions and writing the new subclass,
		/// all three together.
		/// </summary>
		private static class PlatformDBVersionControl
		{
			/// <summary>
			/// Date that GetNewestPlatformVersion copies into LastUpdated. Nothing ties it to the
			/// registered steps.
			/// </summary>
			public static readonly System.DateTime LastPlatformUpdate = new DateTime(year: 2011, month: 10, day: 17);
			/// <summary>
			/// Newest platform schema version. It is also the array length and the upper loop bound
			/// in GetSQLQueriesForPlatformUpdate. With 33 the highest slot index is 32, which holds
			/// the step from 32 to 33.
			/// </summary>
			public const int CURRENT_PLATFORMDBVERSION = 33;

			/// <summary>
			/// Stays null until FillPlatformVersions runs. GetSQLQueriesForPlatformUpdate treats
			/// that null as its cue to fill the array on first use. The array is indexed by the
			/// version a step starts from.
			/// </summary>
			public static IMapVersionUpdate[] PlatformVersions;

			/// <summary>
			/// Fills the array in ascending order with a running index, so each slot's position
			/// equals the From number of the step stored there. The number of assignments must
			/// match the array length exactly. One too many throws IndexOutOfRangeException; one
			/// too few leaves the last slot null, and the getter would then call a method on null.
			/// </summary>
			public static void FillPlatformVersions()
			{
				int idx = 0;
				// A new array replaces any earlier one, so a repeated call rebuilds every entry
				// instead of appending.
				PlatformVersions = new IMapVersionUpdate[CURRENT_PLATFORMDBVERSION];

				// Slot 0 holds no step because versions start at 1. The getters therefore rely on
				// DBVersion being at least 1, since reading slot 0 would call SQLCommands on null.
				PlatformVersions[idx++] = null;
				PlatformVersions[idx++] = new PlatformVersionUpdate__From_1__To_2();
				PlatformVersions[idx++] = new PlatformVersionUpdate__From_2__To_3();
				PlatformVersions[idx++] = new PlatformVersionUpdate__From_3__To_4();
				PlatformVersions[idx++] = new PlatformVersionUpdate__From_4__To_5();
				PlatformVersions[idx++] = new PlatformVersionUpdate__From_5__To_6();
				PlatformVersions[idx++] = new PlatformVersionUpdate__From_6__To_7();
				PlatformVersions[idx++] = new PlatformVersionUpdate__From_7__To_8();
				PlatformVersions[idx++] = new PlatformVersionUpdate__From_8__To_9();
				PlatformVersions[idx++] = new PlatformVersionUpdate__From_9__To_10();
				PlatformVersions[idx++] = new PlatformVersionUpdate__From_10__To_11();
				PlatformVersions[idx++] = new PlatformVersionUpdate__From_11__To_12();
				PlatformVersions[idx++] = new PlatformVersionUpdate__From_12__To_13();
				PlatformVersions[idx++] = new PlatformVersionUpdate__From_13__To_14();
				PlatformVersions[idx++] = new PlatformVersionUpdate__From_14__To_15();
				PlatformVersions[idx++] = new PlatformVersionUpdate__From_15__To_16();
				PlatformVersions[idx++] = new PlatformVersionUpdate__From_16__To_17();
				PlatformVersions[idx++] = new PlatformVersionUpdate__From_17__To_18();
				PlatformVersions[idx++] = new PlatformVersionUpdate__From_18__To_19();
				PlatformVersions[idx++] = new PlatformVersionUpdate__From_19__To_20();
				PlatformVersions[idx++] = new PlatformVersionUpdate__From_20__To_21();
				PlatformVersions[idx++] = new PlatformVersionUpdate__From_21__To_22();
				PlatformVersions[idx++] = new PlatformVersionUpdate__From_22__To_23();
				PlatformVersions[idx++] = new PlatformVersionUpdate__From_23__To_24();
				PlatformVersions[idx++] = new PlatformVersionUpdate__From_24__To_25();
				PlatformVersions[idx++] = new PlatformVersionUpdate__From_25__To_26();
				PlatformVersions[idx++] = new PlatformVersionUpdate__From_26__To_27();
				PlatformVersions[idx++] = new PlatformVersionUpdate__From_27__To_28();
				PlatformVersions[idx++] = new PlatformVersionUpdate__From_28__To_29();
				PlatformVersions[idx++] = new PlatformVersionUpdate__From_29__To_30();
				PlatformVersions[idx++] = new PlatformVersionUpdate__From_30__To_31();
				PlatformVersions[idx++] = new PlatformVersionUpdate__From_31__To_32();
				PlatformVersions[idx++] = new PlatformVersionUpdate__From_32__To_33();
			}

			// ####################################################################
			// _____________________________ UPDATE __From_32__To_33 _________________________________
			//
			private class PlatformVersionUpdate__From_32__To_33 : IMapVersionUpdate
			{
				/// <summary>
				/// Last platform step, 32 to 33: adds a boolean column to melnonoimportparams.
				/// Existing rows hold NULL in it, as PostgreSQL does for ADD COLUMN without a
				/// default.
				/// </summary>
				public override List<string> SQLCommands()
				{
					// Each step builds a fresh list, so the getter receives only this step's
					// commands.
					List<string> result = new List<string>();
					result.Add("ALTER TABLE melnonoimportparams ADD COLUMN optimizetriangleobjects boolean;");
					return result;
				}
			}
			private class PlatformVersionUpdate__From_31__To_32 : IMapVersionUpdate
			{
				/// <summary>
				/// Step 31 to 32 adds an idprefix varchar column to semanticimportparams. The
				/// getter turns this single command into one pair with no delegate.
				/// </summary>
				public override List<string> SQLCommands()
				{
					List<string> result = new List<string>();
					result.Add("ALTER TABLE semanticimportparams ADD COLUMN idprefix character varying(255);");
					return result;
				}
			}
			private class PlatformVersionUpdate__From_30__To_31 : IMapVersionUpdate
			{
				/// <summary>
				/// Step 30 to 31 adds a nullable bigint inventoryselection column to export, then a
				/// foreign key from it to selection.pkid. The column must exist before the
				/// constraint can name it, so the two strings keep this order.
				/// </summary>
				public override List<string> SQLCommands()
				{
					List<string> result = new List<string>();

					result.Add("ALTER TABLE export ADD COLUMN inventoryselection bigint;");
					// Uses NO ACTION on update and delete, so PostgreSQL refuses to delete a
					// referenced selection row while an export row still points at it.
					result.Add("ALTER TABLE export ADD CONSTRAINT fkc175ed3dd2b73977 FOREIGN KEY (inventoryselection) REFERENCES selection (pkid) MATCH SIMPLE ON UPDATE NO ACTION ON DELETE NO ACTION");

					return result;
				}
			}
			private class PlatformVersionUpdate__From_29__To_30 : IMapVersionUpdate
			{
				/// <summary>
				/// Returns each table creation as one string that holds both a CREATE TABLE and an
				/// ALTER TABLE OWNER statement. Order matters here. inventorysetcommon is created
				/// before inventoryset, whose pkid references it. inventoryset exists before import
				/// gets its foreign key to it. Plain column additions follow at the end.
				/// </summary>
				public override List<string> SQLCommands()
				{
					List<string> result = new List<string>();

					#region Sammelklasse

					// Append adds no separator, so each piece ends with its own space to keep SQL
					// tokens apart.
					StringBuilder sb = new System.Text.StringBuilder();
					sb.Append("CREATE TABLE inventorysetcommon ");
					sb.Append("( ");
					sb.Append("pkid bigint NOT NULL, ");
					sb.Append("totalitems integer, ");
					sb.Append("linkids text, ");
					sb.Append("linkidscount integer, ");
					sb.Append("haslod1 boolean, ");
					sb.Append("haslod2 boolean, ");
					sb.Append("haslod3 boolean, ");
					sb.Append("haslod4 boolean, ");
					sb.Append("srid integer, ");
					// boundingbox uses the PostGIS geometry type, so this command needs the
					// PostGIS extension in the target database.
					sb.Append("boundingbox geometry, ");
					sb.Append("hasunspecifiedlod boolean, ");
					sb.Append("CONSTRAINT inventorysetcommon_pkey PRIMARY KEY (pkid), ");
					sb.Append("CONSTRAINT fk25fd9b928e4f5f66 FOREIGN KEY (pkid) ");
					sb.Append("REFERENCES abstractset (pkid) MATCH SIMPLE ");
					sb.Append("ON UPDATE NO ACTION ON DELETE NO ACTION, ");
					// The three CHECK constraints limit boundingbox to three-dimensional polygons
					// with one fixed SRID. The type check alone also allows NULL. st_ndims,
					// geometrytype and st_srid are PostGIS functions.
					sb.Append("CONSTRAINT enforce_dims_boundingbox CHECK (st_ndims(boundingbox) = 3), ");
					sb.Append("CONSTRAINT enforce_geotype_boundingbox CHECK (geometrytype(boundingbox) = 'POLYGON'::text OR boundingbox IS NULL), ");
					sb.Append("CONSTRAINT enforce_srid_boundingbox CHECK (st_srid(boundingbox) = (-1)) ");
					sb.Append(") ");
					sb.Append("WITH ( ");
					// OIDS=FALSE creates the table without PostgreSQL row object identifiers. The
					// ALTER TABLE that follows in the same string hands ownership to the postgres
					// role.
					sb.Append("OIDS=FALSE ");
					sb.Append("); ");
					sb.Append("ALTER TABLE inventorysetcommon OWNER TO postgres; ");
					result.Add(sb.ToString());
					#endregion Sammelklasse

					#region InventorySet

					StringBuilder sb2 = new StringBuilder();
					sb2.Append("CREATE TABLE inventoryset ");
					sb2.Append("( ");
					sb2.Append("pkid bigint NOT NULL, ");
					// owner is double-quoted so PostgreSQL reads it as a column name. The same
					// quoting appears on set, timestamp, name, type, overlay, password and
					// delimiter elsewhere in these steps.
					sb2.Append("\"owner\" bigint, ");
					sb2.Append("CONSTRAINT inventoryset_pkey PRIMARY KEY (pkid), ");
					sb2.Append("CONSTRAINT fk8fdb7c1e14276681 FOREIGN KEY (\"owner\") ");
					sb2.Append("REFERENCES modelowner (pkid) MATCH SIMPLE ");
					sb2.Append("ON UPDATE NO ACTION ON DELETE NO ACTION, ");
					sb2.Append("CONSTRAINT fk8fdb7c1efa24537a FOREIGN KEY (pkid) ");
					// pkid is both this table's primary key and a foreign key to
					// inventorysetcommon, so each inventoryset row extends a row of that table
					// with the same key.
					sb2.Append("REFERENCES inventorysetcommon (pkid) MATCH SIMPLE ");
					sb2.Append("ON UPDATE NO ACTION ON DELETE NO ACTION ");
					sb2.Append(") ");
					sb2.Append("WITH ( ");
					sb2.Append("OIDS=FALSE ");
					sb2.Append("); ");
					sb2.Append("ALTER TABLE inventoryset OWNER TO postgres; ");
					result.Add(sb2.ToString());

					#endregion InventorySet

					#region InventoryImportParams

					// Creates inventoryimportparams as a child of importparams sharing its pkid.
					// The columns hold per-axis column indexes, fixed offsets, scale factors and
					// rotation values for the import.
					StringBuilder sb3 = new System.Text.StringBuilder();
					sb3.Append("CREATE TABLE inventoryimportparams ");
					sb3.Append("( ");
					sb3.Append("pkid bigint NOT NULL, ");
					sb3.Append("inputfile character varying(255), ");
					sb3.Append("idprefix character varying(255), ");
					sb3.Append("idcolumnidx integer, ");
					sb3.Append("prototypeprefix character varying(255), ");
					sb3.Append("prototypetypeidx integer, ");
					sb3.Append("referencepointxcolumnidx integer, ");
					sb3.Append("referencepointycolumnidx integer, ");
					sb3.Append("referencepointzcolumnidx integer, ");
					sb3.Append("offsetx double precision, ");
					sb3.Append("offsety double precision, ");
					sb3.Append("offsetz double precision, ");
					sb3.Append("scalexcolumnidx integer, ");
					sb3.Append("scaleycolumnidx integer, ");
					sb3.Append("scalezcolumnidx integer, ");
					sb3.Append("scalexfactor double precision, ");
					sb3.Append("scaleyfactor double precision, ");
					sb3.Append("scalezfactor double precision, ");
					sb3.Append("scaletype integer, ");
					sb3.Append("rotatefactor double precision, ");
					sb3.Append("rotateyawidx integer, ");
					sb3.Append("rotatepitchidx integer, ");
					sb3.Append("rotaterollidx integer, ");
					sb3.Append("rotateyawfix double precision, ");
					sb3.Append("rotatepitchfix double precision, ");
					sb3.Append("rotaterollfix double precision, ");
					sb3.Append("CONSTRAINT inventoryimportparams_pkey PRIMARY KEY (pkid), ");
					sb3.Append("CONSTRAINT fk83f7b82dc62dc415 FOREIGN KEY (pkid) ");
					sb3.Append("REFERENCES importparams (pkid) MATCH SIMPLE ");
					sb3.Append("ON UPDATE NO ACTION ON DELETE NO ACTION ");
					sb3.Append(") ");
					sb3.Append("WITH ( ");
					sb3.Append("OIDS=FALSE ");
					sb3.Append("); ");
					sb3.Append("ALTER TABLE inventoryimportparams OWNER TO postgres; ");
					result.Add(sb3.ToString());
					#endregion InventoryImportParams

					// Links import to the new inventoryset table. It follows the CREATE TABLE
					// strings because the foreign key needs the referenced table to exist.
					result.Add("ALTER TABLE import ADD COLUMN inventoryset bigint;");
					result.Add("ALTER TABLE import ADD CONSTRAINT fkbf28eea9e6274578 FOREIGN KEY (inventoryset) REFERENCES inventoryset (pkid) MATCH SIMPLE ON UPDATE NO ACTION ON DELETE NO ACTION");


					// Column additions bundled into the same step. They run in listed order, after
					// the table work above.
					result.Add("ALTER TABLE melnonoimportparams ADD COLUMN makeexplicitmode integer;");

					result.Add("ALTER TABLE buildingimportparams ADD COLUMN importmode integer;");
					result.Add("ALTER TABLE buildingimportparams ADD COLUMN importid character varying(255);");

					return result;
				}
			}
			// ____________________________ UPDATE __From_28__To_29 ______________________________
			//
			private class PlatformVersionUpdate__From_28__To_29 : IMapVersionUpdate
			{
				/// <summary>
				/// Step 28 to 29 adds haswarnings to import and backfills it from byteslog, the
				/// column added in step 23 to 24. The ALTER must come first because both UPDATE
				/// statements name the new column.
				/// </summary>
				public override List<string> SQLCommands()
				{
					List<string> result = new List<string>();

					result.Add("ALTER TABLE import ADD COLUMN haswarnings boolean;");
					// Rows with a stored log get true and rows without one get false. Together the
					// two updates cover every existing row, so no row is left NULL.
					result.Add("update import set haswarnings=true where byteslog is not null;");
					result.Add("update import set haswarnings=false where byteslog is null;");

					return result;
				}
			}
			// ____________________________ UPDATE __From_27__To_28 ______________________________
			//
			private class PlatformVersionUpdate__From_27__To_28 : IMapVersionUpdate
			{
				public override List<string> SQLCommands()
				{
					List<string> result = new List<string>();
					// Step 27 to 28 adds one varchar(255) column to metadataselection, the table
					// created in step 24 to 25.
					result.Add("ALTER TABLE metadataselection ADD COLUMN metadatasets character varying(255);");
					return result;
				}
			}
			// ____________________________ UPDATE __From_26__To_27 ______________________________
			//
			private class PlatformVersionUpdate__From_26__To_27 : IMapVersionUpdate
			{
				public override List<string> SQLCommands()
				{
					List<string> result = new List<string>();
					// Drops metadatasettype, the column that step 24 to 25 created on
					// metadatasetcommon, so a database passing through both steps ends without it.
					// Also adds an integer importrestriction column to semanticimportparams.
					result.Add("ALTER TABLE metadatasetcommon DROP COLUMN metadatasettype;");
					result.Add("ALTER TABLE semanticimportparams ADD COLUMN importrestriction integer;");
					return result;
				}
			}
			// ____________________________ UPDATE __From_25__To_26 ______________________________
			//
			private class PlatformVersionUpdate__From_25__To_26 : IMapVersionUpdate
			{
				/// <summary>
				/// Step 25 to 26 adds seven boolean package flags and a default zip size to
				/// modelowner, plus a per-export zipsize to exportparams. Each ALTER is its own
				/// string, so each becomes its own pair in the getter's list.
				/// </summary>
				public override List<string> SQLCommands()
				{
					List<string> result = new List<string>();
					result.Add("ALTER TABLE modelowner ADD COLUMN hasbackuppackage boolean;");
					result.Add("ALTER TABLE modelowner ADD COLUMN hassemanticpackage boolean;");
					result.Add("ALTER TABLE modelowner ADD COLUMN hasinventorypackage boolean;");
					result.Add("ALTER TABLE modelowner ADD COLUMN hasoverlaypackage boolean;");
					result.Add("ALTER TABLE modelowner ADD COLUMN hasmultimediapackage boolean;");
					result.Add("ALTER TABLE modelowner ADD COLUMN hasvariantpackage boolean;");
					result.Add("ALTER TABLE modelowner ADD COLUMN hasgeometrypackage boolean;");
					result.Add("ALTER TABLE modelowner ADD COLUMN defaultzipsize integer;");
					result.Add("ALTER TABLE exportparams ADD COLUMN zipsize integer;");
					return result;
				}
			}

			// ####################################################################
			// _____________________________ UPDATE __FROM_24_TO 25 _________________________________
			//
			private class PlatformVersionUpdate__From_24__To_25 : IMapVersionUpdate
			{
				/// <summary>
				/// Largest platform step, 24 to 25. It creates metadatasetcommon, then metadataset
				/// referencing it. It replaces two semanticimportparams columns created in step 7
				/// to 8 with a text mapping column. It then creates metadataselection and finally
				/// adds foreign keys from import and export to the new tables. Each foreign key
				/// comes after the table it references.
				/// </summary>
				public override List<string> SQLCommands()
				{
					List<string> result = new List<string>();

					#region MetaDataSetCommon
					// ------------------------------------------------------- //
					StringBuilder toBuild = new StringBuilder();
					// AppendLine ends each piece with a line break, and that line break separates
					// the tokens instead of trailing spaces.
					toBuild.AppendLine("CREATE TABLE metadatasetcommon");
					toBuild.AppendLine("(");
					toBuild.AppendLine("pkid bigint NOT NULL,");
					toBuild.AppendLine("metadatasettype integer,");
					toBuild.AppendLine("columncount integer,");
					toBuild.AppendLine("rowcount integer,");
					toBuild.AppendLine("CONSTRAINT metadatasetcommon_pkey PRIMARY KEY (pkid),");
					toBuild.AppendLine("CONSTRAINT fkc7b95a9d8e4f5f66 FOREIGN KEY (pkid)");
					toBuild.AppendLine("REFERENCES abstractset (pkid) MATCH SIMPLE");
					toBuild.AppendLine("ON UPDATE NO ACTION ON DELETE NO ACTION");
					toBuild.AppendLine(")");
					toBuild.AppendLine("WITH (");
					toBuild.AppendLine("OIDS=FALSE");
					toBuild.AppendLine(");");
					toBuild.AppendLine("ALTER TABLE metadatasetcommon OWNER TO postgres;");
					result.Add(toBuild.ToString());
					// ------------------------------------------------------- //
					#endregion

					#region MetaDataSet
					// ------------------------------------------------------- //
					StringBuilder toBuild2 = new StringBuilder();
					toBuild2.AppendLine("CREATE TABLE metadataset");
					toBuild2.AppendLine("(");
					toBuild2.AppendLine("pkid bigint NOT NULL,");
					// metadataset links each set to a modelowner through owner. Its pkid also
					// references metadatasetcommon, so both rows share one key.
					toBuild2.AppendLine("\"owner\" bigint,");
					toBuild2.AppendLine("CONSTRAINT metadataset_pkey PRIMARY KEY (pkid),");
					toBuild2.AppendLine("CONSTRAINT fkfd6f633814276681 FOREIGN KEY (\"owner\")");
					toBuild2.AppendLine("REFERENCES modelowner (pkid) MATCH SIMPLE");
					toBuild2.AppendLine("ON UPDATE NO ACTION ON DELETE NO ACTION,");
					toBuild2.AppendLine("CONSTRAINT fkfd6f6338da64029f FOREIGN KEY (pkid)");
					toBuild2.AppendLine("REFERENCES metadatasetcommon (pkid) MATCH SIMPLE");
					toBuild2.AppendLine("ON UPDATE NO ACTION ON DELETE NO ACTION");
					toBuild2.AppendLine(")");
					toBuild2.AppendLine("WITH (");
					toBuild2.AppendLine("OIDS=FALSE");
					toBuild2.AppendLine(");");
					toBuild2.AppendLine("ALTER TABLE metadataset OWNER TO postgres;");
					result.Add(toBuild2.ToString());
					// ------------------------------------------------------- //
					#endregion

					result.Add("ALTER TABLE semanticimportparams DROP COLUMN deleteallexternprops;");
					// Both dropped names are exactly those created in step 7 to 8. A DROP COLUMN
					// on a name that does not exist raises an error in PostgreSQL and stops that
					// command.
					result.Add("ALTER TABLE semanticimportparams DROP COLUMN buildingcolomnname;");
					result.Add("ALTER TABLE semanticimportparams ADD COLUMN mapping text;");

					#region MetaDataSelection
					// ------------------------------------------------------- //
					StringBuilder toBuild3 = new StringBuilder();
					toBuild3.AppendLine("CREATE TABLE metadataselection");
					toBuild3.AppendLine("(");
					toBuild3.AppendLine("pkid bigint NOT NULL,");
					toBuild3.AppendLine("metabasiclinks character varying(255),");
					toBuild3.AppendLine("metaaddrstreet bigint,");
					toBuild3.AppendLine("metaaddrhousenr bigint,");
					toBuild3.AppendLine("metaobjects character varying(255),");
					// Unlike the two tables above, metadataselection has no foreign keys of its
					// own. export points at it instead, further down.
					toBuild3.AppendLine("CONSTRAINT metadataselection_pkey PRIMARY KEY (pkid)");
					toBuild3.AppendLine(")");
					toBuild3.AppendLine("WITH (");
					toBuild3.AppendLine("OIDS=FALSE");
					toBuild3.AppendLine(");");
					toBuild3.AppendLine("ALTER TABLE metadataselection OWNER TO postgres;");
					result.Add(toBuild3.ToString());
					// ------------------------------------------------------- //
					#endregion

					result.Add("ALTER TABLE import ADD COLUMN metadataset bigint;");
					// Foreign key from import to metadataset. It is valid only because metadataset
					// was created earlier in this list.
					result.Add("ALTER TABLE import ADD CONSTRAINT fkbf28eea99ea922c0 FOREIGN KEY (metadataset) REFERENCES metadataset (pkid) MATCH SIMPLE ON UPDATE NO ACTION ON DELETE NO ACTION");

					result.Add("ALTER TABLE export ADD COLUMN metadataselection bigint;");
					result.Add("ALTER TABLE export ADD CONSTRAINT fkc175ed3d70478f0a FOREIGN KEY (metadataselection) REFERENCES metadataselection (pkid) MATCH SIMPLE ON UPDATE NO ACTION ON DELETE NO ACTION");
					return result;
				}
			}
			// ____________________________ UPDATE __FROM_23_TO 24 ______________________________
			// added log bytes to import
			//
			private class PlatformVersionUpdate__From_23__To_24 : IMapVersionUpdate
			{
				/// <summary>
				/// Step 23 to 24 adds byteslog as bytea to import. Step 28 to 29 later checks
				/// whether it is NULL to fill haswarnings.
				/// </summary>
				public override List<string> SQLCommands()
				{
					List<string> result = new List<string>();
					string addLogToImport = "ALTER TABLE import ADD COLUMN byteslog bytea;";
					result.Add(addLogToImport);
					return result;
				}
			}
			// ____________________________ UPDATE __FROM_22_TO 23 ______________________________
			// added ccf propertie SurfaceResolution
			//
			private class PlatformVersionUpdate__From_22__To_23 : IMapVersionUpdate
			{
				/// <summary>
				/// Adds a single-precision real surfaceresolution column to ccfexportparams.
				/// </summary>
				public override List<string> SQLCommands()
				{
					List<string> result = new List<string>();
					string addStuff = "ALTER TABLE ccfexportparams ADD COLUMN surfaceresolution real;";
					result.Add(addStuff);
					return result;
				}
			}
			// ____________________________ UPDATE __FROM_21_TO 22 ______________________________
			// added entity cityadditionalimportparams
			//
			private class PlatformVersionUpdate__From_21__To_22 : IMapVersionUpdate
			{
				/// <summary>
				/// Builds one CREATE TABLE string for cityadditionalimportparams, whose pkid is
				/// both primary key and a foreign key to importparams. No OWNER TO statement
				/// follows here, so the table belongs to whichever role runs the command.
				/// </summary>
				public override List<string> SQLCommands()
				{
					StringBuilder sb = new StringBuilder();
					sb.Append("CREATE TABLE cityadditionalimportparams ");
					sb.Append("(");
					sb.Append("pkid bigint NOT NULL, ");
					sb.Append("inputfile character varying(255), ");
					sb.Append("serialized bytea, ");
					sb.Append("CONSTRAINT cityadditionalimportparams_pkey PRIMARY KEY (pkid), ");
					sb.Append("CONSTRAINT fk902f6b5c62dc415 FOREIGN KEY (pkid )");
					sb.Append("REFERENCES importparams (pkid) MATCH SIMPLE ");
					sb.Append("ON UPDATE NO ACTION ON DELETE NO ACTION");
					sb.Append(") ");
					sb.Append("WITH (");
					sb.Append("OIDS=FALSE");
					sb.Append(");");
					List<string> result = new List<string>();
					string con = sb.ToString();
					result.Add(con);

					return result;
				}
			}
			// ____________________________ UPDATE __FROM_20_TO 21 ______________________________
			// M:1 -> 1:N. We cant deal with delete cascade by hand, so we have to recreate the history table
			//
			private class PlatformVersionUpdate__From_20__To_21 : IMapVersionUpdate
			{
				/// <summary>
				/// Drops the sethistoryentry table made in step 19 to 20 and recreates it with its
				/// set column pointing at abstractset instead of buildingset. Dropping the table
				/// discards any history rows it held.
				/// </summary>
				public override List<string> SQLCommands()
				{
					List<string> result = new List<string>();

					//necessary because it is out dated
					result.Add("DROP TABLE sethistoryentry CASCADE;");

					StringBuilder toBuildClassList = new StringBuilder();
					toBuildClassList.Append("CREATE TABLE sethistoryentry");
					toBuildClassList.Append("(");
					toBuildClassList.Append("pkid bigint NOT NULL,");
					toBuildClassList.Append("\"set\" bigint,");
					toBuildClassList.Append("title character varying(255),");
					toBuildClassList.Append("description text,");
					toBuildClassList.Append("\"timestamp\" timestamp without time zone,");
					toBuildClassList.Append("CONSTRAINT sethistoryentry_pkey PRIMARY KEY (pkid),");
					// The recreated foreign key has a different constraint name from the one in
					// step 19 to 20, matching its new target abstractset.
					toBuildClassList.Append("CONSTRAINT fk1d0a709c12ea1668 FOREIGN KEY (\"set\")");
					toBuildClassList.Append("REFERENCES abstractset (pkid) MATCH SIMPLE ");
					toBuildClassList.Append("ON UPDATE NO ACTION ON DELETE NO ACTION");
					toBuildClassList.Append(")");
					toBuildClassList.Append("WITH (");
					toBuildClassList.Append("OIDS=FALSE");
					toBuildClassList.Append(");");
					toBuildClassList.Append("ALTER TABLE sethistoryentry OWNER TO postgres;");
					result.Add(toBuildClassList.ToString());

					return result;
				}
			}
			// ____________________________ UPDATE __FROM_19_TO 20 ______________________________
			//
			private class PlatformVersionUpdate__From_19__To_20 : IMapVersionUpdate
			{
				/// <summary>
				/// Step 19 to 20 creates sethistoryentry with a foreign key to buildingset. Step 20
				/// to 21 drops and rebuilds this table, so a database walked from below 20 runs
				/// both.
				/// </summary>
				public override List<string> SQLCommands()
				{
					List<string> result = new List<string>();

					StringBuilder toBuildClassList = new StringBuilder();
					toBuildClassList.Append("CREATE TABLE sethistoryentry");
					toBuildClassList.Append("(");
					toBuildClassList.Append("pkid bigint NOT NULL,");
					toBuildClassList.Append("title character varying(255),");
					toBuildClassList.Append("description text,");
					toBuildClassList.Append("\"timestamp\" timestamp without time zone,");
					toBuildClassList.Append("\"set\" bigint,");
					toBuildClassList.Append("CONSTRAINT sethistoryentry_pkey PRIMARY KEY (pkid),");
					toBuildClassList.Append("CONSTRAINT fk1d0a709ce3238843 FOREIGN KEY (\"set\")");
					toBuildClassList.Append("REFERENCES buildingset (pkid) MATCH SIMPLE");
					// This piece begins with a space because the piece before it ends without one.
					toBuildClassList.Append(" ON UPDATE NO ACTION ON DELETE NO ACTION");
					toBuildClassList.Append(")");
					toBuildClassList.Append("WITH (");
					toBuildClassList.Append("OIDS=FALSE");
					toBuildClassList.Append(");");
					toBuildClassList.Append("ALTER TABLE sethistoryentry OWNER TO postgres;");
					result.Add(toBuildClassList.ToString());

					return result;
				}
			}
			// ____________________________ UPDATE __FROM_18_TO 19 ______________________________
			//
			private class PlatformVersionUpdate__From_18__To_19 : IMapVersionUpdate
			{
				/// <summary>
				/// Step 18 to 19 creates modelownervolumeinfo, then adds modelowner.volumeinfo and
				/// its foreign key to that table. It also adds coarsetin to two import parameter
				/// tables. The table creation has to come before the constraint that references it.
				/// </summary>
				public override List<string> SQLCommands()
				{
					List<string> result = new List<string>();

					#region modelownervolumeinfo
					// ------------------------------------------------------- //
					StringBuilder toBuildClassList = new StringBuilder();
					toBuildClassList.AppendLine("CREATE TABLE modelownervolumeinfo");
					toBuildClassList.AppendLine("(");
					toBuildClassList.AppendLine("pkid bigint NOT NULL,");
					toBuildClassList.AppendLine("created timestamp without time zone,");
					toBuildClassList.AppendLine("mbgeometryvolume integer,");
					toBuildClassList.AppendLine("mbtexturevolume integer,");
					toBuildClassList.AppendLine("mbmodelvolume integer,");
					toBuildClassList.AppendLine("mbftpuploadvolume integer,");
					toBuildClassList.AppendLine("CONSTRAINT modelownervolumeinfo_pkey PRIMARY KEY (pkid)");
					toBuildClassList.AppendLine(")");
					toBuildClassList.AppendLine("WITH (");
					toBuildClassList.AppendLine("OIDS=FALSE");
					toBuildClassList.AppendLine(");");
					toBuildClassList.AppendLine("ALTER TABLE modelownervolumeinfo OWNER TO postgres;");
					result.Add(toBuildClassList.ToString());
					// ------------------------------------------------------- //

					result.Add("ALTER TABLE modelowner ADD COLUMN volumeinfo bigint;");
					result.Add("ALTER TABLE modelowner ADD CONSTRAINT fk9ad1282240661dc6 FOREIGN KEY (volumeinfo) REFERENCES modelownervolumeinfo (pkid) MATCH SIMPLE ON UPDATE NO ACTION ON DELETE NO ACTION;");
					#endregion

					result.Add("ALTER TABLE terrainimportparams ADD COLUMN coarsetin integer;");
					result.Add("ALTER TABLE melnonoimportparams ADD COLUMN coarsetin integer;");
					return result;
				}
			}
			// ____________________________ UPDATE __FROM_17_TO 18 ______________________________
			//
			private class PlatformVersionUpdate__From_17__To_18 : IMapVersionUpdate
			{
				/// <summary>
				/// Step 17 to 18 drops two notification columns from operator, adds an integer
				/// category to modelowner and creates the mailserver table.
				/// </summary>
				public override List<string> SQLCommands()
				{
					List<string> result = new List<string>();
					result.Add("ALTER TABLE operator DROP COLUMN notifyonconversion;");
					result.Add("ALTER TABLE operator DROP COLUMN notifyonextraction;");
					result.Add("ALTER TABLE modelowner ADD COLUMN category integer;");
					// This string holds two statements separated by a semicolon, the CREATE TABLE
					// and the OWNER change. Whatever executes it must accept several statements in
					// one command.
					result.Add("CREATE TABLE mailserver(pkid bigint NOT NULL,smtpaddress character varying(255),port integer,username character varying(255),\"password\" character varying(255),sender character varying(255),taglineprefix character varying(255),active boolean,CONSTRAINT mailserver_pkey PRIMARY KEY (pkid)) WITH ( OIDS=FALSE);ALTER TABLE mailserver OWNER TO postgres;");
					return result;
				}
			}
			// ____________________________ UPDATE __FROM_16_TO 17 ______________________________
			// added ccf propertie ChangeTerrainTextureResolution
			//
			private class PlatformVersionUpdate__From_16__To_17 : IMapVersionUpdate
			{
				/// <summary>
				/// Step 16 to 17 adds the same changeterraintextureresolution real column to two
				/// parameter tables.
				/// </summary>
				public override List<string> SQLCommands()
				{
					List<string> result = new List<string>();
					result.Add("ALTER TABLE terraintextureimportparams ADD COLUMN changeterraintextureresolution real;");
					result.Add("ALTER TABLE melnonoimportparams ADD COLUMN changeterraintextureresolution real;");
					return result;
				}
			}

			// ____________________________ UPDATE __FROM_15_TO 16 ______________________________
			//
			private class PlatformVersionUpdate__From_15__To_16 : IMapVersionUpdate
			{
				/// <summary>
				/// Step 15 to 16 adds an integer position column to selection.
				/// </summary>
				public override List<string> SQLCommands()
				{
					List<string> result = new List<string>();
					result.Add("ALTER TABLE selection ADD COLUMN position integer;");
					return result;
				}
			}

			// ____________________________ UPDATE __FROM_14_TO 15 ______________________________
			//
			private class PlatformVersionUpdate__From_14__To_15 : IMapVersionUpdate
			{
				/// <summary>
				/// Step 14 to 15 adds deleteoriginregion to anothersetexportparams, then
				/// originselection to selection with a foreign key to buildingset. The column is
				/// added before its constraint.
				/// </summary>
				public override List<string> SQLCommands()
				{
					List<string> result = new List<string>();
					result.Add("ALTER TABLE anothersetexportparams ADD COLUMN deleteoriginregion boolean;");
					result.Add("ALTER TABLE selection ADD COLUMN originselection bigint;");
					result.Add("ALTER TABLE selection ADD CONSTRAINT fk8801f4c0f168999c FOREIGN KEY (originselection) REFERENCES buildingset (pkid) MATCH SIMPLE ON UPDATE NO ACTION ON DELETE NO ACTION;");
					return result;
				}
			}

			// ____________________________ UPDATE __FROM_13_TO 14 ______________________________
			//
			private class PlatformVersionUpdate__From_13__To_14 : IMapVersionUpdate
			{
				/// <summary>
				/// Step 13 to 14 drops rootdir from modelowner and adds samplingstep to
				/// terrainimportparams.
				/// </summary>
				public override List<string> SQLCommands()
				{
					List<string> result = new List<string>();
					result.Add("ALTER TABLE modelowner DROP COLUMN rootdir;");
					result.Add("ALTER TABLE terrainimportparams ADD COLUMN samplingstep integer;");
					return result;
				}
			}

			// ____________________________ UPDATE __FROM_12_TO 13 ______________________________
			//
			private class PlatformVersionUpdate__From_12__To_13 : IMapVersionUpdate
			{
				/// <summary>
				/// Step 12 to 13 adds maxusercount and renames a timestamp column on modelowner.
				/// </summary>
				public override List<string> SQLCommands()
				{
					List<string> result = new List<string>();
					result.Add("ALTER TABLE modelowner ADD COLUMN maxusercount integer;");
					// Step 9 to 10 added this column as TestphaseBegin without quotes. PostgreSQL
					// folds unquoted names to lowercase, so the lowercase testphasebegin here
					// matches it.
					result.Add("ALTER TABLE modelowner RENAME COLUMN testphasebegin to testphaseend;");
					return result;
				}
			}

			// ____________________________ UPDATE __FROM_11_TO 12 ______________________________
			// remove streamingurl
			// add StreamingModel
			private class PlatformVersionUpdate__From_11__To_12 : IMapVersionUpdate
			{
				/// <summary>
				/// Step 11 to 12 removes export.streamingurl, which step 10 to 11 added, and keeps
				/// URLs in a new streamingmodel table whose rows reference a modelowner.
				/// </summary>
				public override List<string> SQLCommands()
				{
					List<string> result = new List<string>();
					result.Add("ALTER TABLE export DROP COLUMN streamingurl;");
					result.Add("CREATE TABLE streamingmodel(pkid bigint NOT NULL,\"name\" character varying(255),created timestamp without time zone,streamingurl character varying(255),\"owner\" bigint,CONSTRAINT streamingmodel_pkey PRIMARY KEY (pkid),CONSTRAINT fk248e352914276681 FOREIGN KEY (\"owner\")REFERENCES modelowner (pkid) MATCH SIMPLE ON UPDATE NO ACTION ON DELETE NO ACTION)WITH (OIDS=FALSE);ALTER TABLE streamingmodel OWNER TO postgres;");
					// Needs the table created by the previous string, so it must stay after it.
					// The btree index speeds lookups of streaming models by owner.
					result.Add("CREATE INDEX streamingmodelowneridx ON streamingmodel USING btree (owner);");
					return result;
				}
			}

			// ____________________________ UPDATE __FROM_10_TO 11 ______________________________
			// New colum streamingurl in export
			//
			private class PlatformVersionUpdate__From_10__To_11 : IMapVersionUpdate
			{
				/// <summary>
				/// Adds streamingurl to export. Step 11 to 12 drops it again, so it exists only in
				/// databases stopped at version 11.
				/// </summary>
				public override List<string> SQLCommands()
				{
					List<string> result = new List<string>();
					result.Add("ALTER TABLE export ADD COLUMN streamingurl character varying(255);");
					return result;
				}
			}

			// ____________________________ UPDATE __FROM_09_TO 10 ______________________________
			//
			private class PlatformVersionUpdate__From_9__To_10 : IMapVersionUpdate
			{
				/// <summary>
				/// Step 9 to 10 reshapes modelowner and drops four tables.
				/// </summary>
				public override List<string> SQLCommands()
				{
					List<string> result = new List<string>();
					// The mixed-case names are unquoted, so PostgreSQL folds them to lowercase.
					// For example, HasViewingPackage is stored as hasviewingpackage.
					result.Add("ALTER TABLE modelowner DROP COLUMN ModelIdPrefix;");
					result.Add("ALTER TABLE modelowner ADD COLUMN HasViewingPackage boolean;");
					result.Add("ALTER TABLE modelowner ADD COLUMN HasAccessControlPackage boolean;");
					result.Add("ALTER TABLE modelowner ADD COLUMN IsTesting boolean;");
					result.Add("ALTER TABLE modelowner ADD COLUMN TestphaseBegin timestamp without time zone;");
					// Each DROP uses CASCADE, which also removes constraints in other tables that
					// reference the dropped table.
					result.Add("DROP TABLE layer CASCADE;");
					result.Add("DROP TABLE coordinatesystemtype CASCADE");
					result.Add("DROP TABLE imagetype CASCADE");
					result.Add("DROP TABLE webmapservice CASCADE");
					return result;
				}
			}

			// ____________________________ UPDATE __FROM_08_TO 09 ______________________________
			// added georeference bytes to import params
			//
			private class PlatformVersionUpdate__From_8__To_9 : IMapVersionUpdate
			{
				public override List<string> SQLCommands()
				{
					List<string> result = new List<string>();
					// Step 8 to 9 adds a bytea column for georeference data to importparams.
					string addtable = "ALTER TABLE importparams ADD COLUMN bytesgeoreference bytea;";
					result.Add(addtable);
					return result;
				}
			}
			
			// ____________________________ UPDATE __FROM_07_TO 08 ______________________________
			// new semantikimport classes
			//
			private class PlatformVersionUpdate__From_7__To_8 : IMapVersionUpdate
			{
				/// <summary>
				/// Step 7 to 8 creates semanticimportparams as a child of importparams sharing its
				/// pkid. delimiter is a single character(1). Two of its columns are dropped again
				/// in step 24 to 25.
				/// </summary>
				public override List<string> SQLCommands()
				{
					StringBuilder sb = new StringBuilder();
					sb.Append("CREATE TABLE semanticimportparams");
					sb.Append("(");
					sb.Append("  pkid bigint NOT NULL,");
					sb.Append("  \"delimiter\" character(1),");
					sb.Append("  deleteallexternprops boolean,");
					sb.Append("  buildingcolomnname character varying(255),");
					sb.Append(" CONSTRAINT semanticimportparams_pkey PRIMARY KEY (pkid),");
					sb.Append("  CONSTRAINT fk2165543ac62dc415 FOREIGN KEY (pkid)");
					sb.Append("      REFERENCES importparams (pkid) MATCH SIMPLE");
					sb.Append("      ON UPDATE NO ACTION ON DELETE NO ACTION");
					sb.Append(")");
					sb.Append("WITH (");
					sb.Append("  OIDS=FALSE");
					sb.Append(");");
					sb.Append("ALTER TABLE semanticimportparams OWNER TO postgres;");
					List<string> result = new List<string>();
					string str = sb.ToString();
					result.Add(str);
					return result;
				}
			}

			// ____________________________ UPDATE __FROM_06_TO 07 ______________________________
			// Operator columns removed, islockedout renamed
			//
			private class PlatformVersionUpdate__From_6__To_7 : IMapVersionUpdate
			{
				/// <summary>
				/// Step 6 to 7 drops ten columns from operator and renames islockedout to islocked.
				/// Each statement is a separate string, so each gets its own pair and runs in
				/// listed order.
				/// </summary>
				public override List<string> SQLCommands()
				{
					List<string> result = new List<string>();

					result.Add("ALTER TABLE operator DROP COLUMN isapproved;");
					result.Add("ALTER TABLE operator DROP COLUMN lastactivitydate;");
					result.Add("ALTER TABLE operator DROP COLUMN lastlockoutdate;");
					result.Add("ALTER TABLE operator DROP COLUMN passwordquestion;");
					result.Add("ALTER TABLE operator DROP COLUMN passwordanswer;");
					result.Add("ALTER TABLE operator DROP COLUMN failedpasswordattemptwindowstart;");
					result.Add("ALTER TABLE operator DROP COLUMN failedpasswordanswerattemptcount;");
					result.Add("ALTER TABLE operator DROP COLUMN failedpasswordanswerattemptwindowstart;");
					result.Add("ALTER TABLE operator DROP COLUMN lastpasswordchangeddate;");
					result.Add("ALTER TABLE operator DROP COLUMN applicationname");
					result.Add("ALTER TABLE operator RENAME COLUMN islockedout to islocked;");
					return result;
				}
			}

			//
			// ______________________ INDIVIDUAL UPDATE CLASSES ________________________
			//

			// ____________________________ UPDATE __FROM_05_TO 06 ______________________________
			// added tin coarsen export params
			//
			private class PlatformVersionUpdate__From_5__To_6 : IMapVersionUpdate
			{
				/// <summary>
				/// Step 5 to 6 adds five double precision weighting and cost columns to
				/// tincoarsenexportparams. That table is created by step 4 to 5, which always runs
				/// earlier in the walk.
				/// </summary>
				public override List<string> SQLCommands()
				{
					List<string> result = new List<string>();
					string add1 = "ALTER TABLE tincoarsenexportparams ADD COLUMN volumeweight double precision;";
					result.Add(add1);
					string add2 = "ALTER TABLE tincoarsenexportparams ADD COLUMN boundaryweight double precision;";
					result.Add(add2);
					string add3 = "ALTER TABLE tincoarsenexportparams ADD COLUMN shapeweight double precision;";
					result.Add(add3);
					string add4 = "ALTER TABLE tincoarsenexportparams ADD COLUMN scalefactor double precision;";
					result.Add(add4);
					string add5 = "ALTER TABLE tincoarsenexportparams ADD COLUMN maxcost double precision;";
					result.Add(add5);

					return result;
				}

			}

			// ____________________________ UPDATE __FROM_04_TO 05 ______________________________
			// added tin coarsen export params
			//
			private class PlatformVersionUpdate__From_4__To_5 : IMapVersionUpdate
			{
				/// <summary>
				/// Step 4 to 5 creates tincoarsenexportparams as a child of exportparams sharing
				/// its pkid, with a destination column referencing abstractset.
				/// </summary>
				public override List<string> SQLCommands()
				{
					StringBuilder toBuildClassList = new StringBuilder();
					toBuildClassList.Append("CREATE TABLE tincoarsenexportparams ");
					toBuildClassList.Append("( ");
					toBuildClassList.Append("pkid bigint NOT NULL, ");
					toBuildClassList.Append("destination bigint, ");
					toBuildClassList.Append("CONSTRAINT tincoarsenexportparams_pkey PRIMARY KEY (pkid), ");
					toBuildClassList.Append("CONSTRAINT fk8474c88d2f2cf6fc FOREIGN KEY (destination) ");
					toBuildClassList.Append("REFERENCES abstractset (pkid) MATCH SIMPLE ");
					toBuildClassList.Append("ON UPDATE NO ACTION ON DELETE NO ACTION, ");
					toBuildClassList.Append("CONSTRAINT fk8474c88dcd9bf20 FOREIGN KEY (pkid) ");
					toBuildClassList.Append("REFERENCES exportparams (pkid) MATCH SIMPLE ");
					toBuildClassList.Append("ON UPDATE NO ACTION ON DELETE NO ACTION ");
					toBuildClassList.Append(") ");
					toBuildClassList.Append("WITH ( ");
					toBuildClassList.Append("OIDS=FALSE ");
					toBuildClassList.Append("); ");
					toBuildClassList.Append("ALTER TABLE tincoarsenexportparams OWNER TO postgres; ");
					List<string> result = new List<string>();
					string str = toBuildClassList.ToString();
					result.Add(str);
					return result;
				}
			}

			// ____________________________ UPDATE __FROM_03_TO 04 ______________________________
			// added ccf propertie to_ExportTerrainAsBuilding
			//
			private class PlatformVersionUpdate__From_3__To_4 : IMapVersionUpdate
			{
				/// <summary>
				/// Step 3 to 4 adds two boolean flags to melnonoexportparams.
				/// </summary>
				public override List<string> SQLCommands()
				{
					List<string> result = new List<string>();
					string prop1 = "ALTER TABLE melnonoexportparams ADD COLUMN terrainasbuilding boolean;";
					result.Add(prop1);
					string prop2 = "ALTER TABLE melnonoexportparams ADD COLUMN terrainastin boolean;";
					result.Add(prop2);
					return result;
				}
			}
			// ____________________________ UPDATE __FROM_02_TO 03 ______________________________
			// modified ccf xml handling
			//
			private class PlatformVersionUpdate__From_2__To_3 : IMapVersionUpdate
			{
				/// <summary>
				/// Step 2 to 3 drops four of the columns that step 1 to 2 added to ccfexportparams
				/// and adds a bytea xmlfeatures column. colorscheme and its foreign key from that
				/// earlier step stay.
				/// </summary>
				public override List<string> SQLCommands()
				{
					List<string> result = new List<string>();

					string remove1 = "ALTER TABLE ccfexportparams DROP COLUMN viewerfeatures;";
					result.Add(remove1);
					string remove2 = "ALTER TABLE ccfexportparams DROP COLUMN expirydate;";
					result.Add(remove2);
					string remove3 = "ALTER TABLE ccfexportparams DROP COLUMN accesskey;";
					result.Add(remove3);
					string remove4 = "ALTER TABLE ccfexportparams DROP COLUMN userspasswords;";
					result.Add(remove4);

					string add = "ALTER TABLE ccfexportparams ADD COLUMN xmlfeatures bytea;";
					result.Add(add);

					return result;
				}
			}

			// ____________________________ UPDATE __FROM_01_TO 02 ______________________________
			// add ccf props for csv
			//
			private class PlatformVersionUpdate__From_1__To_2 : IMapVersionUpdate
			{
				/// <summary>
				/// First platform step, stored in slot 1. It adds five columns to ccfexportparams.
				/// </summary>
				public override List<string> SQLCommands()
				{
					List<string> result = new List<string>();

					string add1 = "ALTER TABLE ccfexportparams ADD COLUMN viewerfeatures integer;";
					result.Add(add1);
					string add2 = "ALTER TABLE ccfexportparams ADD COLUMN expirydate timestamp without time zone;";
					result.Add(add2);
					string add3 = "ALTER TABLE ccfexportparams ADD COLUMN accesskey character varying(255);";
					result.Add(add3);
					string add4 = "ALTER TABLE ccfexportparams ADD COLUMN colorscheme bigint;";
					result.Add(add4);
					string add5 = "ALTER TABLE ccfexportparams ADD COLUMN userspasswords bytea;";
					result.Add(add5);
					// The constraint string comes last because it names the colorscheme column
					// added just above.
					string add6 = "ALTER TABLE ccfexportparams ADD CONSTRAINT fk5e7d939cdf5bef5d FOREIGN KEY (colorscheme) REFERENCES colorscheme (pkid) MATCH SIMPLE ON UPDATE NO ACTION ON DELETE NO ACTION;";
					result.Add(add6);

					return result;
				}
			}
		}

		#endregion INTERNAL CONTROL CLASSES FROM PLATFORM-DBVERSION TO PLATFORM-DBVERSION

		#region INTERNAL CONTROL CLASSES FROM OWNER-DBVERSION TO OWNER-DBVERSION

		/// <summary>
		/// Registry of owner database steps, built the same way as the platform registry but with
		/// 16 as the current version. Its array has slots 0 to 15, and slot 15 holds the step from
		/// 15 to 16.
		/// </summary>
		private static class OwnerDBVersionControl
		{
			// Ownerdbs
			public static readonly System.DateTime LastOwnerUpdate = new DateTime(year: 2011, month: 10, day: 12);
			/// <summary>
			/// Newest owner schema version. It is also the array length and the loop bound in
			/// GetSQLQueriesForOwnerUpdate.
			/// </summary>
			public const int CURRENT_OWNERDBVERSION = 16;

			/// <summary>
			/// Null until FillOwnerVersions runs on the first call to GetSQLQueriesForOwnerUpdate.
			/// </summary>
			public static IMapVersionUpdate[] OwnerVersions;

			/// <summary>
			/// Leaves slot 0 empty, then fills fifteen steps in ascending order, so slot k holds
			/// the step starting at owner version k. As with the platform registry, the assignment
			/// count must match the array length.
			/// </summary>
			public static void FillOwnerVersions()
			{
				int idx = 0;
				OwnerVersions = new IMapVersionUpdate[CURRENT_OWNERDBVERSION];

				OwnerVersions[idx++] = null;
				OwnerVersions[idx++] = new OwnerVersionUpdate__From_1__To_2();
				OwnerVersions[idx++] = new OwnerVersionUpdate__From_2__To_3();
				OwnerVersions[idx++] = new OwnerVersionUpdate__From_3__To_4();
				OwnerVersions[idx++] = new OwnerVersionUpdate__From_4__To_5();
				OwnerVersions[idx++] = new OwnerVersionUpdate__From_5__To_6();
				OwnerVersions[idx++] = new OwnerVersionUpdate__From_6__To_7();
				OwnerVersions[idx++] = new OwnerVersionUpdate__From_7__To_8();
				OwnerVersions[idx++] = new OwnerVersionUpdate__From_8__To_9();
				OwnerVersions[idx++] = new OwnerVersionUpdate__From_9__To_10();
				OwnerVersions[idx++] = new OwnerVersionUpdate__From_10__To_11();
				OwnerVersions[idx++] = new OwnerVersionUpdate__From_11__To_12();
				OwnerVersions[idx++] = new OwnerVersionUpdate__From_12__To_13();
				OwnerVersions[idx++] = new OwnerVersionUpdate__From_13__To_14();
				OwnerVersions[idx++] = new OwnerVersionUpdate__From_14__To_15();
				OwnerVersions[idx++] = new OwnerVersionUpdate__From_15__To_16();
			}
			// ####################################################################
			// _____________________________ UPDATE __From_15__To_16 _________________________________
			//
			private class OwnerVersionUpdate__From_15__To_16 : IMapVersionUpdate
			{
				/// <summary>
				/// Step 15 to 16 adds a btree index on file.filename.
				/// </summary>
				public override List<string> SQLCommands()
				{
					List<string> result = new List<string>();

					result.Add("CREATE INDEX filefilenameidx ON file USING btree (filename);");
					return result;
				}
			}
			// ____________________________ UPDATE __From_14__To_15 _________________________________
			//
			private class OwnerVersionUpdate__From_14__To_15 : IMapVersionUpdate
			{
				/// <summary>
				/// Returns a delegate instead of SQL. The getter pairs it with an unset SQL string,
				/// so it forms a step entry of its own. The delegate takes a single string, which
				/// the method below uses as the owner name.
				/// </summary>
				public override List<VoidString> OtherUpdates()
				{
					// Update Code not for fresh ownerdb
					List<VoidString> result = new List<VoidString>();

					// Wraps the static method below in a VoidString delegate. Nothing runs until
					// the caller invokes it.
					result.Add(new VoidString(AppendFolderNumberToSurfaceTextures_Update));
					return result;
				}
				/// <summary>
				/// Renames texture files under the owner's SurfaceTextures folder so each name ends
				/// with an underscore and the name of its subfolder. Files already ending with that
				/// folder name, or containing scale, are left alone. Example: in subfolder 7,
				/// brick.jpg becomes brick_7.jpg, while brick_7.jpg is skipped.
				/// </summary>
				private static void AppendFolderNumberToSurfaceTextures_Update(string ownername)
				{
					ClusterManager cluster = new ClusterManager(false);
					// Resolves the SurfaceTextures folder for this owner through ClusterManager.
					string surfacespath = cluster.GetAsAbsolutePathFromOwner(ownername, "SurfaceTextures");
					// An owner without a SurfaceTextures folder has nothing to rename, so the
					// update returns without error.
					if (!System.IO.Directory.Exists(surfacespath))
						return;
					// Only the direct subfolders are visited. Files lying directly in
					// SurfaceTextures are never renamed.
					string[] surfaceTexturesPath = System.IO.Directory.GetDirectories(surfacespath);

					int count = 0;
					foreach (string path in surfaceTexturesPath)
					{
						// An exception inside one subfolder stops work on that subfolder's
						// remaining files. The empty catch swallows it, and the loop continues
						// with the next subfolder.
						try
						{
							// The subfolder's own name becomes the suffix, for example 7 for a
							// folder named 7.
							string number = System.IO.Path.GetFileName(path);
							string[] surfacefiles = System.IO.Directory.GetFiles(path);
							foreach (string texture in surfacefiles)
							{
								string texname = System.IO.Path.GetFileNameWithoutExtension(texture);
								// This is a plain text suffix test, so in folder 7 a file named
								// wall17 also counts as already suffixed and is not renamed.
								if (!texname.EndsWith(number) && !texname.Contains("scale"))
								{
									// Keeps the original extension and places the new file in the
									// same subfolder, joined with a literal backslash.
									string newFilename = path + @"\" + texname + "_" + number + System.IO.Path.GetExtension(texture);
									// When the suffixed file already exists, the unsuffixed copy
									// is deleted instead of moved. Running the update twice
									// therefore leaves one file per texture.
									if (!System.IO.File.Exists(newFilename))
										System.IO.File.Move(texture, newFilename);
									else
										System.IO.File.Delete(texture);
								}
							}

						}
						catch (Exception)
						{
						}
						count++;
					}
				}
			}
			// ____________________________ UPDATE __FROM_13_TO 14 ______________________________
			//
			private class OwnerVersionUpdate__From_13__To_14 : IMapVersionUpdate
			{
				/// <summary>
				/// Step 13 to 14 adds the three coordinates of a lower front left point to
				/// overlayprototype, the table created in step 12 to 13.
				/// </summary>
				public override List<string> SQLCommands()
				{
					List<string> result = new List<string>();
					result.Add("ALTER TABLE overlayprototype Add COLUMN lowerfrontleftx double precision;");
					result.Add("ALTER TABLE overlayprototype Add COLUMN lowerfrontlefty double precision;");
					result.Add("ALTER TABLE overlayprototype Add COLUMN lowerfrontleftz double precision;");
					return result;
				}
			}
			// ____________________________ UPDATE __FROM_12_TO 13 ______________________________
			//
			private class OwnerVersionUpdate__From_12__To_13 : IMapVersionUpdate
			{
				/// <summary>
				/// Step 12 to 13 creates inventorysetcommon, overlayprototype and then
				/// implicitgeometry, whose set and overlay columns reference the first two; that
				/// dependency fixes the order. overlayprototype and implicitgeometry use varchar
				/// primary keys rather than bigint.
				/// </summary>
				public override List<string> SQLCommands()
				{
					List<string> result = new List<string>();
					#region InventorySetCommon

					// ------------------------------------------------------- //
					StringBuilder toBuildClassList = new StringBuilder();
					toBuildClassList.Append("CREATE TABLE inventorysetcommon ");
					toBuildClassList.Append("( ");
					toBuildClassList.Append("pkid bigint NOT NULL, ");
					toBuildClassList.Append("totalitems integer, ");
					toBuildClassList.Append("linkids text, ");
					toBuildClassList.Append("linkidscount integer, ");
					toBuildClassList.Append("haslod1 boolean, ");
					toBuildClassList.Append("haslod2 boolean, ");
					toBuildClassList.Append("haslod3 boolean, ");
					toBuildClassList.Append("haslod4 boolean, ");
					toBuildClassList.Append("srid integer, ");
					toBuildClassList.Append("boundingbox geometry, ");
					toBuildClassList.Append("hasunspecifiedlod boolean, ");
					toBuildClassList.Append("CONSTRAINT inventorysetcommon_pkey PRIMARY KEY (pkid), ");
					toBuildClassList.Append("CONSTRAINT fk25fd9b928e4f5f66 FOREIGN KEY (pkid) ");
					toBuildClassList.Append("REFERENCES abstractset (pkid) MATCH SIMPLE ");
					toBuildClassList.Append("ON UPDATE NO ACTION ON DELETE NO ACTION, ");
					toBuildClassList.Append("CONSTRAINT enforce_dims_boundingbox CHECK (st_ndims(boundingbox) = 3), ");
					// Same PostGIS checks as the platform copy of this table: three dimensions,
					// polygon or NULL, and one fixed SRID.
					toBuildClassList.Append("CONSTRAINT enforce_geotype_boundingbox CHECK (geometrytype(boundingbox) = 'POLYGON'::text OR boundingbox IS NULL), ");
					toBuildClassList.Append("CONSTRAINT enforce_srid_boundingbox CHECK (st_srid(boundingbox) = (-1)) ");
					toBuildClassList.Append(") ");
					toBuildClassList.Append("WITH ( ");
					toBuildClassList.Append("OIDS=FALSE ");
					toBuildClassList.Append("); ");
					toBuildClassList.Append("ALTER TABLE inventorysetcommon OWNER TO postgres; ");
					result.Add(toBuildClassList.ToString());
					// ------------------------------------------------------- //
					#endregion

					#region OverlayPrototype

					// ------------------------------------------------------- //
					StringBuilder toBuildClassList2 = new StringBuilder();
					toBuildClassList2.Append("CREATE TABLE overlayprototype ");
					toBuildClassList2.Append("( ");
					// The varchar pkid is why implicitgeometry declares its overlay column as
					// character varying(255), so the foreign key types match.
					toBuildClassList2.Append("pkid character varying(255) NOT NULL, ");
					toBuildClassList2.Append("\"name\" character varying(255), ");
					toBuildClassList2.Append("description text, ");
					toBuildClassList2.Append("data bytea, ");
					toBuildClassList2.Append("datasize integer, ");
					toBuildClassList2.Append("datahash character varying(255), ");
					toBuildClassList2.Append("datatype integer, ");
					toBuildClassList2.Append("trianglecount integer, ");
					toBuildClassList2.Append("texturecount integer, ");
					toBuildClassList2.Append("materialcount integer, ");
					toBuildClassList2.Append("previewimage bytea, ");
					toBuildClassList2.Append("dimensionx double precision, ");
					toBuildClassList2.Append("dimensiony double precision, ");
					toBuildClassList2.Append("dimensionz double precision, ");
					toBuildClassList2.Append("bytesdefaulttransform bytea, ");
					toBuildClassList2.Append("bytesidentitytransform bytea, ");
					toBuildClassList2.Append("bytesoffsettransform bytea, ");
					toBuildClassList2.Append("CONSTRAINT overlayprototype_pkey PRIMARY KEY (pkid) ");
					toBuildClassList2.Append(") ");
					toBuildClassList2.Append("WITH ( ");
					toBuildClassList2.Append("OIDS=FALSE ");
					toBuildClassList2.Append("); ");
					toBuildClassList2.Append("ALTER TABLE overlayprototype OWNER TO postgres; ");
					result.Add(toBuildClassList2.ToString());
					// ------------------------------------------------------- //
					#endregion

					#region ImplicitGeometry

					// ------------------------------------------------------- //
					StringBuilder toBuildClassList3 = new StringBuilder();
					toBuildClassList3.Append("CREATE TABLE implicitgeometry ");
					toBuildClassList3.Append("( ");
					toBuildClassList3.Append("pkid character varying(255) NOT NULL, ");
					toBuildClassList3.Append("\"set\" bigint, ");
					toBuildClassList3.Append("id character varying(255), ");
					toBuildClassList3.Append("lod smallint, ");
					toBuildClassList3.Append("\"type\" character varying(255), ");
					toBuildClassList3.Append("implicittype integer, ");
					toBuildClassList3.Append("\"overlay\" character varying(255), ");
					toBuildClassList3.Append("bytestransform bytea, ");
					toBuildClassList3.Append("offsetx double precision, ");
					toBuildClassList3.Append("offsety double precision, ");
					toBuildClassList3.Append("offsetz double precision, ");
					toBuildClassList3.Append("scalex double precision, ");
					toBuildClassList3.Append("scaley double precision, ");
					toBuildClassList3.Append("scalez double precision, ");
					toBuildClassList3.Append("scaletype integer, ");
					toBuildClassList3.Append("rotateyaw double precision, ");
					toBuildClassList3.Append("rotatepitch double precision, ");
					toBuildClassList3.Append("rotateroll double precision, ");
					toBuildClassList3.Append("referencepoint geometry, ");
					toBuildClassList3.Append("CONSTRAINT implicitgeometry_pkey PRIMARY KEY (pkid), ");
					toBuildClassList3.Append("CONSTRAINT fk74e9d7a466811a74 FOREIGN KEY (\"set\") ");
					toBuildClassList3.Append("REFERENCES inventorysetcommon (pkid) MATCH SIMPLE ");
					toBuildClassList3.Append("ON UPDATE NO ACTION ON DELETE NO ACTION, ");
					toBuildClassList3.Append("CONSTRAINT fk74e9d7a4d39b6bd2 FOREIGN KEY (\"overlay\") ");
					toBuildClassList3.Append("REFERENCES overlayprototype (pkid) MATCH SIMPLE ");
					toBuildClassList3.Append("ON UPDATE NO ACTION ON DELETE NO ACTION, ");
					// referencepoint is limited by PostGIS checks to three-dimensional points with
					// a fixed SRID. The type check also allows NULL.
					toBuildClassList3.Append("CONSTRAINT enforce_dims_referencepoint CHECK (st_ndims(referencepoint) = 3), ");
					toBuildClassList3.Append("CONSTRAINT enforce_geotype_referencepoint CHECK (geometrytype(referencepoint) = 'POINT'::text OR referencepoint IS NULL), ");
					toBuildClassList3.Append("CONSTRAINT enforce_srid_referencepoint CHECK (st_srid(referencepoint) = (-1)) ");
					toBuildClassList3.Append(") ");
					toBuildClassList3.Append("WITH ( ");
					toBuildClassList3.Append("OIDS=FALSE ");
					toBuildClassList3.Append("); ");
					toBuildClassList3.Append("ALTER TABLE implicitgeometry OWNER TO postgres; ");
					result.Add(toBuildClassList3.ToString());
					// ------------------------------------------------------- //
					#endregion
					return result;
				}
			}

			// ____________________________ UPDATE __FROM_11_TO 12 ______________________________
			// Enlarged SemanticAttribute value
			//
			private class OwnerVersionUpdate__From_11__To_12 : IMapVersionUpdate
			{
				public override List<string> SQLCommands()
				{
					// Step 11 to 12 widens semanticattribute.value from the varchar(255) that step
					// 7 to 8 created to unbounded text. value is quoted here so it is read as a
					// column name.
					string enlargeSemanticAttributeValue = "ALTER TABLE semanticattribute ALTER COLUMN \"value\" TYPE text;";
					List<string> result = new List<string>();
					result.Add(enlargeSemanticAttributeValue);

					return result;
				}
			}

			// ____________________________ UPDATE __FROM_10_TO 11 ______________________________
			// Added index to semanticattribute
			//
			private class OwnerVersionUpdate__From_10__To_11 : IMapVersionUpdate
			{
				/// <summary>
				/// Step 10 to 11 adds a btree index on semanticattribute.id.
				/// </summary>
				public override List<string> SQLCommands()
				{
					string indexattributeWithId = "CREATE INDEX semanticattributeididx ON semanticattribute USING btree (id);";
					List<string> result = new List<string>();
					result.Add(indexattributeWithId);

					return result;
				}
			}

			// ____________________________ UPDATE __FROM_09_TO 10 ______________________________
			// removed metadatasettype from metadatasetcommon
			//
			private class OwnerVersionUpdate__From_9__To_10 : IMapVersionUpdate
			{
				/// <summary>
				/// Step 9 to 10 drops metadatasettype, which step 7 to 8 created on
				/// metadatasetcommon.
				/// </summary>
				public override List<string> SQLCommands()
				{

					List<string> result = new List<string>();

					
					result.Add("ALTER TABLE metadatasetcommon DROP COLUMN metadatasettype;");
					
					return result;
				}
			}

			// ____________________________ UPDATE __FROM_08_TO 09 ______________________________
			// Index for buildingsource
			// added maintenance
			private class OwnerVersionUpdate__From_8__To_9 : IMapVersionUpdate
			{
				/// <summary>
				/// Step 8 to 9 adds an index on building.source and creates the maintenance table,
				/// which has no foreign keys.
				/// </summary>
				public override List<string> SQLCommands()
				{

					List<string> result = new List<string>();

					result.Add("CREATE INDEX buildingsourceidx ON building USING btree (source);");


					StringBuilder toBuildClassList = new StringBuilder();
					toBuildClassList.AppendLine("CREATE TABLE maintenance");
					toBuildClassList.AppendLine("(");
					toBuildClassList.AppendLine("pkid bigint NOT NULL,");
					toBuildClassList.AppendLine("dovacuumfull boolean,");
					toBuildClassList.AppendLine("deletetexmatorphan boolean,");
					toBuildClassList.AppendLine("CONSTRAINT maintenance_pkey PRIMARY KEY (pkid)");
					toBuildClassList.AppendLine(")");
					toBuildClassList.AppendLine("WITH (");
					toBuildClassList.AppendLine("OIDS=FALSE");
					toBuildClassList.AppendLine(");");
					toBuildClassList.AppendLine("ALTER TABLE maintenance OWNER TO postgres;");
					result.Add(toBuildClassList.ToString());


					return result;
				}
			}

			// ____________________________ UPDATE __FROM_07_TO 08 ______________________________
			// Adding sem.Metadata via SQL + some type changes ...
			//
			private class OwnerVersionUpdate__From_7__To_8 : IMapVersionUpdate
			{
				/// <summary>
				/// Step 7 to 8 drops semanticattribute and then semanticmetadata without CASCADE,
				/// so any rows in them are lost. It then recreates them with metadatasetcommon in
				/// dependency order: metadatasetcommon, then semanticmetadata referencing it, then
				/// semanticattribute referencing semanticmetadata.
				/// </summary>
				public override List<string> SQLCommands()
				{
					List<string> result = new List<string>();

					result.Add("DROP TABLE semanticattribute;");
					result.Add("DROP TABLE semanticmetadata;");

					StringBuilder toBuildClassList = new StringBuilder();
					toBuildClassList.AppendLine("CREATE TABLE metadatasetcommon");
					toBuildClassList.AppendLine("(");
					toBuildClassList.AppendLine("pkid bigint NOT NULL,");
					toBuildClassList.AppendLine("metadatasettype integer,");
					toBuildClassList.AppendLine("columncount integer,");
					toBuildClassList.AppendLine("rowcount integer,");
					toBuildClassList.AppendLine("CONSTRAINT metadatasetcommon_pkey PRIMARY KEY (pkid),");
					toBuildClassList.AppendLine("CONSTRAINT fkc7b95a9d8e4f5f66 FOREIGN KEY (pkid)");
					toBuildClassList.AppendLine("REFERENCES abstractset (pkid) MATCH SIMPLE");
					toBuildClassList.AppendLine("ON UPDATE NO ACTION ON DELETE NO ACTION");
					toBuildClassList.AppendLine(")");
					toBuildClassList.AppendLine("WITH (");
					toBuildClassList.AppendLine("OIDS=FALSE");
					toBuildClassList.AppendLine(");");
					toBuildClassList.AppendLine("ALTER TABLE metadatasetcommon OWNER TO postgres;");
					result.Add(toBuildClassList.ToString());

					StringBuilder toBuildClassList2 = new StringBuilder();
					toBuildClassList2.AppendLine("CREATE TABLE semanticmetadata");
					toBuildClassList2.AppendLine("(");
					toBuildClassList2.AppendLine("pkid bigint NOT NULL,");
					toBuildClassList2.AppendLine("metadataset bigint,");
					toBuildClassList2.AppendLine("columnname character varying(255),");
					toBuildClassList2.AppendLine("description character varying(255),");
					toBuildClassList2.AppendLine("createindex boolean,");
					toBuildClassList2.AppendLine("category integer,");
					toBuildClassList2.AppendLine("attributehooktype integer,");
					toBuildClassList2.AppendLine("valuetype integer,");
					toBuildClassList2.AppendLine("CONSTRAINT semanticmetadata_pkey PRIMARY KEY (pkid),");
					toBuildClassList2.AppendLine("CONSTRAINT fkcd2a87822380abba FOREIGN KEY (metadataset)");
					toBuildClassList2.AppendLine("REFERENCES metadatasetcommon (pkid) MATCH SIMPLE");
					toBuildClassList2.AppendLine("ON UPDATE NO ACTION ON DELETE NO ACTION");
					toBuildClassList2.AppendLine(")");
					toBuildClassList2.AppendLine("WITH (");
					toBuildClassList2.AppendLine("OIDS=FALSE");
					toBuildClassList2.AppendLine(");");
					toBuildClassList2.AppendLine("ALTER TABLE semanticmetadata OWNER TO postgres;");
					result.Add(toBuildClassList2.ToString());

					StringBuilder toBuildClassList3 = new StringBuilder();
					toBuildClassList3.AppendLine("CREATE TABLE semanticattribute");
					toBuildClassList3.AppendLine("(");
					toBuildClassList3.AppendLine("pkid bigint NOT NULL,");
					toBuildClassList3.AppendLine("metadata bigint,");
					toBuildClassList3.AppendLine("id character varying(255),");
					// value is created as varchar(255) here; step 11 to 12 later changes it to
					// text.
					toBuildClassList3.AppendLine("value character varying(255),");
					toBuildClassList3.AppendLine("referencepoint geometry,");
					toBuildClassList3.AppendLine("CONSTRAINT semanticattribute_pkey PRIMARY KEY (pkid),");
					toBuildClassList3.AppendLine("CONSTRAINT fk3287d2289c20ab96 FOREIGN KEY (metadata)");
					toBuildClassList3.AppendLine("REFERENCES semanticmetadata (pkid) MATCH SIMPLE");
					toBuildClassList3.AppendLine("ON UPDATE NO ACTION ON DELETE NO ACTION,");
					toBuildClassList3.AppendLine("CONSTRAINT enforce_dims_referencepoint CHECK (st_ndims(referencepoint) = 3),");
					toBuildClassList3.AppendLine("CONSTRAINT enforce_geotype_referencepoint CHECK (geometrytype(referencepoint) = 'POINT'::text OR referencepoint IS NULL),");
					toBuildClassList3.AppendLine("CONSTRAINT enforce_srid_referencepoint CHECK (st_srid(referencepoint) = (-1))");
					toBuildClassList3.AppendLine(")");
					toBuildClassList3.AppendLine("WITH (");
					toBuildClassList3.AppendLine("OIDS=FALSE");
					toBuildClassList3.AppendLine(");");
					toBuildClassList3.AppendLine("ALTER TABLE semanticattribute OWNER TO postgres;");
					result.Add(toBuildClassList3.ToString());

					return result;
				}
			}

			// ____________________________ UPDATE __FROM_06_TO 07 ______________________________
			// New surface property TextureResolution
			//
			private class OwnerVersionUpdate__From_6__To_7 : IMapVersionUpdate
			{
				public override List<string> SQLCommands()
				{
					// Step 6 to 7 adds a real textureres column to surface.
					string add1 = "ALTER TABLE surface ADD COLUMN textureres real;";

					List<string> result = new List<string>();
					result.Add(add1);

					return result;
				}
			}

			// ____________________________ UPDATE __FROM_05_TO 06 ______________________________
			//
			private class OwnerVersionUpdate__From_5__To_6 : IMapVersionUpdate
			{
				/// <summary>
				/// Step 5 to 6 drops the three tinchunk indexes that step 1 to 2 created. IF EXISTS
				/// turns each drop into a no-op instead of an error when the index is already
				/// absent.
				/// </summary>
				public override List<string> SQLCommands()
				{
					string drop1 = "DROP INDEX IF EXISTS tinchunkindexxidx;";
					string drop2 = "DROP INDEX IF EXISTS tinchunkindexyidx;";
					string drop3 = "DROP INDEX IF EXISTS tinchunksetidx;";


					List<string> result = new List<string>();
					result.Add(drop1);
					result.Add(drop2);
					result.Add(drop3);

					return result;
				}
			}

			// ____________________________ UPDATE __FROM_04_TO 05 ______________________________
			// added tincinfo to tinchunk
			//
			private class OwnerVersionUpdate__From_4__To_5 : IMapVersionUpdate
			{
				/// <summary>
				/// Step 4 to 5 adds vertex and triangle counts to tinchunk and drops its normals
				/// column. The three statements are separate strings and run in this order.
				/// </summary>
				public override List<string> SQLCommands()
				{
					string add1 = "ALTER TABLE tinchunk ADD COLUMN vertexcount integer;";
					string add2 = "ALTER TABLE tinchunk ADD COLUMN trianglecount integer;";
					string rem1 = "ALTER TABLE tinchunk DROP COLUMN normals;";


					List<string> result = new List<string>();
					result.Add(add1);
					result.Add(add2);
					result.Add(rem1);

					return result;
				}
			}

			// ____________________________ UPDATE __FROM_03_TO 04 ______________________________
			// check refcount index
			//
			private class OwnerVersionUpdate__From_3__To_4 : IMapVersionUpdate
			{
				/// <summary>
				/// Step 3 to 4 adds a btree index on texture.refcount.
				/// </summary>
				public override List<string> SQLCommands()
				{
					string add1 = "CREATE INDEX texturerefcountidx ON texture USING btree (refcount);";

					List<string> result = new List<string>();
					result.Add(add1);

					return result;
				}
			}

			// ____________________________ UPDATE __FROM_02_TO 03 ______________________________
			// some columns small -> external storage
			//
			private class OwnerVersionUpdate__From_2__To_3 : IMapVersionUpdate
			{
				/// <summary>
				/// Step 2 to 3 sets STORAGE EXTERNAL on semantic.source, so PostgreSQL keeps large
				/// values out of line without compressing them. The setting applies to values
				/// stored afterwards, not to rows already written.
				/// </summary>
				public override List<string> SQLCommands()
				{
					string chg1 = "ALTER TABLE semantic ALTER COLUMN source SET STORAGE EXTERNAL;";

					List<string> result = new List<string>();
					result.Add(chg1);

					return result;
				}
			}

			// ____________________________ UPDATE __FROM_01_TO 02 ______________________________
			// add indexes for tinchunk
			//
			private class OwnerVersionUpdate__From_1__To_2 : IMapVersionUpdate
			{
				/// <summary>
				/// First owner step, stored in slot 1.
				/// </summary>
				public override List<string> SQLCommands()
				{
					// Three CREATE INDEX statements share one string, so the getter emits them as
					// a single pair, and whatever executes it must accept several statements in
					// one command.
					string add = "CREATE INDEX tinchunkindexxidx ON tinchunk USING btree (indexx); CREATE INDEX tinchunkindexyidx ON tinchunk USING btree (indexy); CREATE INDEX tinchunksetidx ON tinchunk USING btree (set);";

					List<string> result = new List<string>();
					result.Add(add);

					return result;
				}
			}
		}

		#endregion INTERNAL CONTROL CLASSES FROM OWNER-DBVERSION TO OWNER-DBVERSION

		#region INTERNAL INTERFACE IMapVesionUpdate

		/// <summary>
		/// Base of every step. Both methods return null by default and each step overrides just one
		/// of them. The getters count a null list as zero entries rather than failing.
		/// </summary>
		internal abstract class IMapVersionUpdate
		{
			/// <summary>
			/// for simple sql-query updates on the source db.
			/// </summary>
			/// <returns></returns>
			public virtual List<string> SQLCommands()
			{
				return null;
			}
			/// <summary>
			/// for more complicated updates via functions - static void Update_From_01_To_02(string DBName) // may be ownername for modelowner
			/// </summary>
			/// <returns></returns>
			public virtual List<VoidString> OtherUpdates()
			{
				return null;
			}
		}

		#endregion INTERNAL INTERFACE IMapVesionUpdate

		/// <summary>
		/// Flattens every platform step from DBVersion up to the current version into one ordered
		/// list. Within a step, SQL string j and delegate j share pair j; the longer list sets the
		/// pair count and the shorter side is left unset. Example: a database at 30 gives two pairs
		/// for step 30 to 31 and one each for steps 31 and 32, four in all. At 33 or above the list
		/// is empty.
		/// </summary>
		public virtual List<Pair<string, MelnoNo.Shared.Common_Interfaces.Delegates.VoidString>> GetSQLQueriesForPlatformUpdate()
		{
			// Lazy fill: the array stays null until the first call reaches this line.
			if (PlatformDBVersionControl.PlatformVersions == null)
				PlatformDBVersionControl.FillPlatformVersions();

			List<Pair<string, VoidString>> result = new List<Pair<string, VoidString>>();

			// Starts at the stored version because slot i moves a database from i to i+1. DBType
			// is not consulted, so this method gives meaningful results only for a record
			// describing a platform database.
			for (int i = DBVersion; i < PlatformDBVersionControl.CURRENT_PLATFORMDBVERSION; i++)
			{
				List<string> SQLQueries = PlatformDBVersionControl.PlatformVersions[i].SQLCommands();
				// Both methods are called for every step. The one a step does not override returns
				// the base class's null.
				List<VoidString> otherDMLWork = PlatformDBVersionControl.PlatformVersions[i].OtherUpdates();

				// Taking the larger count lets one loop handle steps with only SQL, only
				// delegates, or both.
				int maxSQList = Math.Max(SQLQueries != null ? SQLQueries.Count : 0, otherDMLWork != null ? otherDMLWork.Count : 0);
				for (int j = 0; j < maxSQList; j++)
				{
					Pair<string, VoidString> toAdd = new Pair<string, VoidString>();
					// A field is assigned only when index j exists on that side. Surplus entries
					// of the longer list get pairs whose other field keeps its default.
					if (SQLQueries != null && j < SQLQueries.Count)
						toAdd.value1 = SQLQueries[j];
					if (otherDMLWork != null && j < otherDMLWork.Count)
						toAdd.value2 = otherDMLWork[j];
					// Pairs are appended in step order and then in list order, which is the order
					// the statements were written within each step.
					result.Add(toAdd);
				}
			}

			return result;
		}
		/// <summary>
		/// Owner counterpart of the platform getter, identical apart from the registry it reads.
		/// Example: an owner database at 14 gives one pair holding only the texture-renaming
		/// delegate from step 14 to 15. It then gives one pair holding only the filename index SQL
		/// from step 15 to 16.
		/// </summary>
		public virtual List<Pair<string, MelnoNo.Shared.Common_Interfaces.Delegates.VoidString>> GetSQLQueriesForOwnerUpdate()
		{
			// Fills the owner registry on first use; the platform registry is left untouched.
			if (OwnerDBVersionControl.OwnerVersions == null)
				OwnerDBVersionControl.FillOwnerVersions();

			List<Pair<string, VoidString>> result = new List<Pair<string, VoidString>>();

			// Walks from DBVersion up to 15. It reads the same DBVersion as the platform getter,
			// so it assumes the record describes an owner database.
			for (int i = DBVersion; i < OwnerDBVersionControl.CURRENT_OWNERDBVERSION; i++)
			{
				List<string> SQLQueries = OwnerDBVersionControl.OwnerVersions[i].SQLCommands();
				List<VoidString> otherDMLWork = OwnerDBVersionControl.OwnerVersions[i].OtherUpdates();

				int maxSQList = Math.Max(SQLQueries != null ? SQLQueries.Count : 0, otherDMLWork != null ? otherDMLWork.Count : 0);
				for (int j = 0; j < maxSQList; j++)
				{
					Pair<string, VoidString> toAdd = new Pair<string, VoidString>();
					if (SQLQueries != null && j < SQLQueries.Count)
						toAdd.value1 = SQLQueries[j];
					if (otherDMLWork != null && j < otherDMLWork.Count)
						toAdd.value2 = otherDMLWork[j];
					result.Add(toAdd);
				}
			}

			return result;
		}

		public override string ToString()
		{
			// Concatenates type, .v., version, the word vom and the date formatted as a short date
			// in the current culture. For example, an owner record starts with OwnerDB.v.16.
			return DBType + ".v." + DBVersion + " vom " + LastUpdated.ToShortDateString();
		}

		/// <summary>
		/// Builds a new record, not loaded from the database, describing the newest platform
		/// schema: version 33, the LastPlatformUpdate date and type PlatformDB. Calling
		/// GetSQLQueriesForPlatformUpdate on it returns an empty list. Reading the constants here
		/// does not fill the registry array.
		/// </summary>
		public static MAPVersion GetNewestPlatformVersion()
		{
			MAPVersion result = new MAPVersion();
			result.LastUpdated = PlatformDBVersionControl.LastPlatformUpdate;
			result.DBVersion = PlatformDBVersionControl.CURRENT_PLATFORMDBVERSION;
			result.DBType = "PlatformDB";

			return result;
		}
		/// <summary>
		/// Builds the matching owner record: version 16, the LastOwnerUpdate date and type OwnerDB.
		/// Calling GetSQLQueriesForOwnerUpdate on it returns an empty list.
		/// </summary>
		public static MAPVersion GetNewestOwnerVersion()
		{
			MAPVersion result = new MAPVersion();
			result.LastUpdated = OwnerDBVersionControl.LastOwnerUpdate;
			result.DBVersion = OwnerDBVersionControl.CURRENT_OWNERDBVERSION;
			result.DBType = "OwnerDB";

			return result;
		}
	}
}
