// Stand-in of Unity's script runtime (not its code): the parts of UnityScript.Lang and
// Boo.Lang.Runtime that the decompiled UnityScript calls.
using System.Collections.Generic;
using System.Globalization;

namespace UnityScript
{
	namespace Lang
	{
		/// <summary>UnityScript's growable array of objects.</summary>
		public class Array
		{
			private readonly List<object> items = new List<object>();

			public Array() { }

			public Array(params object[] items) { this.items.AddRange(items); }

			public int length { get { return items.Count; } }

			/// <summary>As in a script array, an index outside it reads as null.</summary>
			public object this[int index]
			{
				get { return index >= 0 && index < items.Count ? items[index] : null; }
			}

			public void Push(object value) { items.Add(value); }

			public static implicit operator Array(System.Array array)
			{
				Array a = new Array();
				foreach (object o in array) a.items.Add(o);
				return a;
			}
		}

		public class UnityBuiltins
		{
			public static float parseFloat(string value) { return float.Parse(value, CultureInfo.InvariantCulture); }

			public static int parseInt(float value) { return (int)value; }

			public static int parseInt(string value) { return int.Parse(value, CultureInfo.InvariantCulture); }
		}
	}
}

namespace Boo.Lang.Runtime
{
	public class RuntimeServices
	{
		private static string Text(object o)
		{
			if (o is float) return ((float)o).ToString(CultureInfo.InvariantCulture);
			if (o is double) return ((double)o).ToString(CultureInfo.InvariantCulture);
			return o == null ? "" : o.ToString();
		}

		public static string op_Addition(object lhs, string rhs) { return Text(lhs) + rhs; }

		public static string op_Addition(string lhs, object rhs) { return lhs + Text(rhs); }

		public static string op_Addition(string lhs, string rhs) { return lhs + rhs; }

		public static float UnboxSingle(object value) { return System.Convert.ToSingle(value, CultureInfo.InvariantCulture); }
	}
}
