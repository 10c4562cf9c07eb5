using System;
namespace MELLAZO.LorvaTo.Domain.Data
{
	 /// <summary>Die Klasse festgelegt, indem die repräsentierte Datei durch die Angabe ihrer Größe sowie einem Hash gekennzeichnet wird.
	 /// Die Klasse kann dazu verwendet werden, festzustellen, ob Dateien gleich sind, und repräsentiert damit eine Datei; es ist jedoch nicht möglich eine Datei mit Hilfe dieser Klasse zu erzeugen.</summary> 
	public class File
	{
		#region Constructor
	

		/// <summary>
		/// Hash and Size are stored but play no part in equality; only Filename does.
		/// </summary>
		public File( string strHash, long lSize, string strFilename )
		{
			  Hash = strHash;
			  Size = lSize;
			  Filename = strFilename;
		}



		///<summary>Default-Konstruktor. 
		/// Sollte nicht direkt verwendet werden. Verwenden Sie statt dessen File( string strHash, long lSize, string strFilename ).
		///</summary> 
		protected File() 
		{ 
		}
		#endregion Constructor



		#region Equals
		/// <summary>
		/// Two instances are equal when Filename matches, using ordinal string comparison, even if
		/// Hash or Size differ. Instances of a subclass can equal instances of the base type.
		/// </summary>
		public override bool Equals(object obj)
		{
			File other = obj as File;
			if (other == null)
				return false;

			return other.Filename == this.Filename;
		}

		/// <summary>
		/// Uses only Filename so that it agrees with Equals. A null Filename throws
		/// NullReferenceException here, for example inside a HashSet or Dictionary.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = 17;
			// Example: with a filename hash of h, the result is 17 * 23 + h = 391 + h, and it
			// wraps silently on overflow.
			hash = hash * 23 + this.Filename.GetHashCode();
			return hash;
		}
		#endregion Equals

		
		
		
		#region Attributs
		/// <summary>Repräsentiert den Hash-Wert der Datei zur eindeutigen Identifizierung.</summary>
		public virtual string Hash{ get; protected set; }
	
		/// <summary>Repräsentiert die Größe der Datei in Byte.</summary>
		public virtual long Size{ get; protected set; }
	
		/// <summary>Repräsentiert die Datei(pfad/name).</summary>
		public virtual string Filename{ get; protected set; }
	

		#endregion Attributs
	

   
		
	}
}
