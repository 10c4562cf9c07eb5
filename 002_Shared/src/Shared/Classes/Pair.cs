/*
 * Defines small serializable holders: a pair of two typed values, a triple of three values of one
 * type, and a triple of three typed values that extends the pair with a third value. Each compares
 * element by element with null-aware Equals and folds its type arguments and non-null values into
 * a hash with a multiplier of 23. ToString joins the elements with single spaces, and TryParse
 * reads that same space-separated form back through Convert.ChangeType.
 */
using System;
using System.Diagnostics;

namespace MelnoNo.Shared.Common_Classes
{
	[Serializable]
	public class Pair<T1, T2>
    {
        [DebuggerStepThrough]
        public Pair() { }
        [DebuggerStepThrough]
        public Pair(T1 val1, T2 val2) { value1 = val1; value2 = val2; }

        public T1 value1 { get; set; }
        public T2 value2 { get; set; }

		public override bool Equals(object obj)
		{
			var other = obj as Pair<T1, T2>;
			// Anything that is not a Pair<T1, T2>, including null, falls through to object.Equals,
			// which is reference equality and therefore false here.
			if (other == null) return base.Equals(obj);

			bool firstIsEqual = value1 == null ? other.value1 == null : value1.Equals(other.value1);
			bool secondIsEqual = value2 == null ? other.value2 == null : value2.Equals(other.value2);

			return firstIsEqual && secondIsEqual;
		}

		public override int GetHashCode()
		{
			// Seeding with the type hashes makes pairs with both values null differ only by their
			// type arguments. The int arithmetic wraps on overflow in the default unchecked
			// context.
			int result = typeof (T1).GetHashCode();
			result = (result*23) + typeof (T2).GetHashCode();

			if (value1 != null) result = (result*23) + value1.GetHashCode();
			if (value2 != null) result = (result*23) + value2.GetHashCode();
			return result;
		}

		public override string ToString()
		{
			// A null element concatenates as an empty string, so (null, 5) prints as " 5".
			return value1 + " " + value2;
		}

		public static Pair<T1, T2> TryParse(string str)
		{
			if (str != null)
			{
				// Splitting on every space means an element whose text holds a space, or an empty
				// element as in " 5", gives the wrong part count and a null result.
				string[] strs = str.Split(' ');
				if (strs.Length == 2)
				{
					// Null input or a wrong part count returns null. A failed conversion, such as
					// "3 x" into int and int, breaks into an attached debugger and then rethrows
					// rather than returning null.
					try
					{
						var e1 = (T1) Convert.ChangeType(strs[0], typeof (T1));
						var e2 = (T2) Convert.ChangeType(strs[1], typeof (T2));
						return new Pair<T1, T2>(e1, e2);
					}
					catch (Exception)
					{
						if (Debugger.IsAttached) Debugger.Break();
						throw;
					}
				}
			}
			
			return null;
		}
    }

	[Serializable]
	public class Triple<T> 
	{
		[DebuggerStepThrough]
		public Triple() { }
		[DebuggerStepThrough]
		public Triple(T val1, T val2, T val3) { value1 = val1; value2 = val2; value3 = val3; }

		public T value1 { get; set; }
		public T value2 { get; set; }
		public T value3 { get; set; }

		public override bool Equals(object obj)
		{
			var other = obj as Triple<T>;
			if (other == null) return base.Equals(obj);

			bool firstIsEqual = value1 == null ? other.value1 == null : value1.Equals(other.value1);
			bool secondIsEqual = value2 == null ? other.value2 == null : value2.Equals(other.value2);
			bool thirdIsEqual = value3 == null ? other.value3 == null : value3.Equals(other.value3);

			return firstIsEqual && secondIsEqual && thirdIsEqual;
		}

		public override int GetHashCode()
		{
			// Only one type hash is folded in because all three elements share T.
			int result = typeof (T).GetHashCode();
			
			if (value1 != null) result = (result*23) + value1.GetHashCode();
			if (value2 != null) result = (result*23) + value2.GetHashCode();
			if (value3 != null) result = (result*23) + value3.GetHashCode();
			
			return result;
		}

		public override string ToString()
		{
			return value1 + " " + value2 + " " + value3;
		}

		public static Triple<T> TryParse(string str)
		{
			if (str != null)
			{
				string[] strs = str.Split(' ');
				if (strs.Length == 3)
				{
					try
					{
						var e1 = (T)Convert.ChangeType(strs[0], typeof (T));
						var e2 = (T)Convert.ChangeType(strs[1], typeof (T));
						var e3 = (T)Convert.ChangeType(strs[2], typeof(T));
						return new Triple<T>(e1, e2, e3);
					}
					catch (Exception)
					{
						if (Debugger.IsAttached) Debugger.Break();
						throw;
					}
				}
			}
			
			return null;
		}
	}

	[Serializable]
	public class Triple<T1, T2, T3> : Pair<T1, T2>
	{
		[DebuggerStepThrough]
		public Triple() { }
		[DebuggerStepThrough]
		public Triple(T1 val1, T2 val2, T3 val3) { value1 = val1; value2 = val2; value3 = val3; }

		public T3 value3 { get; set; }

		public override bool Equals(object obj)
		{
			var other = obj as Triple<T1, T2, T3>;
			// If obj is a Pair but not this triple type, Pair.Equals compares only the first two
			// values, so such a pair and triple can report equal.
			if (other == null) return base.Equals(obj);

			bool firstIsEqual  = value1 == null ? other.value1 == null : value1.Equals(other.value1);
			bool secondIsEqual = value2 == null ? other.value2 == null : value2.Equals(other.value2);
			bool thirdIsEqual  = value3 == null ? other.value3 == null : value3.Equals(other.value3);

			return firstIsEqual && secondIsEqual && thirdIsEqual;
		}

		public override int GetHashCode()
		{
			int result = typeof (T1).GetHashCode();
			result = (result*23) + typeof (T2).GetHashCode();
			result = (result*23) + typeof (T3).GetHashCode();

			if (value1 != null) result = (result*23) + value1.GetHashCode();
			if (value2 != null) result = (result*23) + value2.GetHashCode();
			if (value3 != null) result = (result*23) + value3.GetHashCode();

			return result;
		}

		public override string ToString()
		{
			return value1 + " " + value2 + " " + value3;
		}

		/// <summary>
		/// The new modifier hides Pair.TryParse. Calling through Pair&lt;T1, T2&gt; still runs the
		/// two-part parser.
		/// </summary>
		public static new Triple<T1, T2, T3> TryParse(string str)
		{
			if (str != null)
			{
				string[] strs = str.Split(' ');
				if (strs.Length == 3)
				{
					try
					{
						var e1 = (T1)Convert.ChangeType(strs[0], typeof (T1));
						var e2 = (T2)Convert.ChangeType(strs[1], typeof (T2));
						var e3 = (T3)Convert.ChangeType(strs[2], typeof (T3));
						return new Triple<T1, T2, T3>(e1, e2, e3);
					}
					catch (Exception)
					{
						if (Debugger.IsAttached) Debugger.Break();
						throw;
					}
				}
			}
			
			return null;
		}
	}

	
	/// <summary>
	/// Both constructors forward to the two-parameter TaggedObject base, with object as its tag
	/// type.
	/// </summary>
	public class TaggedObject<T1> : TaggedObject<T1, object>
	{
		[DebuggerStepThrough]
		public TaggedObject(T1 obj) : base(obj) { }
		[DebuggerStepThrough]
		public TaggedObject(T1 obj, object tag) : base(obj, tag) { }
	}
}
