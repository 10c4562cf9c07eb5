using System;
using System.Diagnostics;

namespace MelnoNo.Shared.Common_Classes
{
	/// <summary>
	/// Pair of two values of one type; equality and hash come from Pair&lt;T, T&gt;, so it serves as a dictionary key.
	/// </summary>
	[Serializable]
	public class Pair<T> : Pair<T, T>
	{
		[DebuggerStepThrough]
		public Pair() { }
		[DebuggerStepThrough]
		public Pair(T val1, T val2) : base(val1, val2) { }

		// the Shared.* tree's names of the two values
		public T V1 { get { return value1; } set { value1 = value; } }
		public T V2 { get { return value2; } set { value2 = value; } }
	}

	/// <summary>
	/// An object with a tag attached to it.
	/// </summary>
	public class TaggedObject<T1, T2>
	{
		[DebuggerStepThrough]
		public TaggedObject(T1 obj) { Object = obj; }
		[DebuggerStepThrough]
		public TaggedObject(T1 obj, T2 tag) { Object = obj; Tag = tag; }

		public T1 Object { get; set; }
		public T2 Tag { get; set; }
	}
}
