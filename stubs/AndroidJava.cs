// Stand-in for the phone's Java classes (UnityEngine.AndroidJavaClass, AndroidJavaObject). The
// phone and its share sheet are not rebuilt: each object records the calls made on it, a setter
// call returns the same object, and startActivity logs what the share sheet would get.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class AndroidJavaObject {
		readonly string className;
		readonly List<string> calls = new List<string>();

		public AndroidJavaObject(string className) {
			this.className = className;
		}

		/// <summary>Setters such as setAction or putExtra: recorded, and the same object returned.</summary>
		public T Call<T>(string methodName, params object[] args) {
			Record(methodName, args);
			return (T)(object)this;
		}

		public void Call(string methodName, params object[] args) {
			Record(methodName, args);
			Debug.Log(methodName + ": " + Describe(args[0]));
		}

		/// <summary>A factory such as Uri.parse or Intent.createChooser: a new object made of the call.</summary>
		public T CallStatic<T>(string methodName, params object[] args) {
			var made = new AndroidJavaObject(className);
			made.Record(methodName, args);
			return (T)(object)made;
		}

		/// <summary>A constant gives its own name; an object field gives an object of that name.</summary>
		public T GetStatic<T>(string fieldName) {
			return typeof(T) == typeof(string) ? (T)(object)fieldName : (T)(object)new AndroidJavaObject(className + "." + fieldName);
		}

		void Record(string methodName, object[] args) {
			calls.Add(methodName + "(" + string.Join(", ", args.Select(Describe)) + ")");
		}

		static string Describe(object value) {
			return value is AndroidJavaObject obj ? obj.className + " " + string.Join(" ", obj.calls) : value?.ToString();
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) {
		}
	}
}
