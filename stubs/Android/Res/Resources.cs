// Stand-in for the Android platform (Mono.Android): resources read from the app assembly's embedded Resources/, attributes, Log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;

namespace Android.Content.Res
{
	public enum Orientation { Portrait = 1, Landscape = 2 }

	public class Configuration : Java.Lang.Object
	{
		public Orientation Orientation { get; set; } = Orientation.Portrait;
	}

	public class Resources : Java.Lang.Object
	{
		internal static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
		static readonly Dictionary<string, string> type_names = new Dictionary<string, string> {
			{ "Attribute", "attr" }, { "Dimension", "dimen" }, { "Boolean", "bool" }, { "Animation", "anim" },
		};

		internal static Resources App { get; set; }

		internal readonly Assembly Assembly;
		readonly Dictionary<int, Tuple<string, string>> names = new Dictionary<int, Tuple<string, string>> ();
		readonly Dictionary<Tuple<string, string>, int> ids = new Dictionary<Tuple<string, string>, int> ();
		readonly Dictionary<Tuple<string, string>, XElement> values = new Dictionary<Tuple<string, string>, XElement> ();
		readonly Dictionary<string, XElement> xml = new Dictionary<string, XElement> ();
		readonly Dictionary<int, Bitmap> bitmaps = new Dictionary<int, Bitmap> ();
		int next_id = 0x7f7f0000;
		public Configuration Configuration { get; } = new Configuration ();

		public DisplayMetrics DisplayMetrics {
			get {
				bool land = Configuration.Orientation == Orientation.Landscape;
				// Width and height are fixed at 720 by 1280 pixels, swapped in landscape, whatever
				// the display. Android reports the real display size.
				return new DisplayMetrics { WidthPixels = land ? 1280 : 720, HeightPixels = land ? 720 : 1280 };
			}
		}

		internal Resources (Assembly app)
		{
			Assembly = app;
			var designer = app.GetCustomAttribute<ResourceDesignerAttribute> ();
			var rc = designer == null ? null : app.GetType (designer.FullName);
			if (rc != null) {
				foreach (var nested in rc.GetNestedTypes ()) {
					if (nested.Name == "Styleable")
						continue;
					string type;
					if (!type_names.TryGetValue (nested.Name, out type))
						type = nested.Name.ToLowerInvariant ();
					foreach (var f in nested.GetFields (BindingFlags.Public | BindingFlags.Static))
						if (f.IsLiteral && f.FieldType == typeof (int))
							Add (type, f.Name, (int)f.GetRawConstantValue ());
				}
			}
			foreach (var name in app.GetManifestResourceNames ()) {
				if (!name.StartsWith ("Resources/values/") || !name.EndsWith (".xml"))
					continue;
				using (var s = app.GetManifestResourceStream (name)) {
					foreach (var e in XDocument.Load (s).Root.Elements ()) {
						var n = (string)e.Attribute ("name");
						var t = e.Name.LocalName;
						t = t == "string-array" || t == "integer-array" ? "array" : t == "item" ? (string)e.Attribute ("type") : t;
						if (n != null)
							values [Tuple.Create (t, n)] = e;
					}
				}
			}
		}

		void Add (string type, string name, int id) => ids [names [id] = Tuple.Create (type, name)] = id;

		public class NotFoundException : Java.Lang.RuntimeException
		{
			public NotFoundException (string message) : base (message) { }
		}

		Tuple<string, string> Name (int id)
		{
			Tuple<string, string> n;
			bool found;
			lock (ids)
				found = names.TryGetValue (id, out n);
			if (!found)
				throw new NotFoundException (string.Format ("Resource ID #0x{0:x}", id));
			return n;
		}

		public string GetResourceEntryName (int id) => Name (id).Item2;

		internal int IdOf (string type, string name)
		{
			int id;
			var key = Tuple.Create (type, name);
			lock (ids) {
				if (!ids.TryGetValue (key, out id))
					Add (type, name, id = ++next_id);
			}
			return id;
		}

		internal int IdOf (string reference)
		{
			var parts = reference.TrimStart ('@').Replace ("+", "").Split ('/');
			return IdOf (parts [0], parts [1]);
		}

		XElement Value (string type, string name)
		{
			XElement e;
			if (!values.TryGetValue (Tuple.Create (type, name), out e))
				throw new NotFoundException (string.Format ("{0}/{1}", type, name));
			return e;
		}

		XElement Value (int id) => Value (Name (id).Item1, Name (id).Item2);

		internal string Resolve (string value)
		{
			while (value != null && value.StartsWith ("@") && value.Contains ("/")) {
				var parts = value.Substring (1).Split ('/');
				if (parts [0] == "drawable" || parts [0] == "layout" || parts [0].Contains ("id"))
					break;
				value = Text (Value (parts [0], parts [1]));
			}
			return value;
		}

		static string Text (XElement e)
		{
			var s = e.Value.Trim ();
			if (s.Length > 1 && s [0] == '"' && s [s.Length - 1] == '"')
				s = s.Substring (1, s.Length - 2);
			return s.Replace ("\\'", "'").Replace ("\\\"", "\"").Replace ("\\n", "\n");
		}

		internal float ParseFloat (string value) => float.Parse (Resolve (value), CultureInfo.InvariantCulture);
		internal bool ParseBool (string value) => Resolve (value) == "true";

		internal float ParseDimensionF (string value)
		{
			var v = Resolve (value).Trim ();
			int end = v.Length;
			// Letters at the end are dropped, so every unit (dp, sp, px, and so on) counts as
			// plain pixels. Android instead converts dp and sp by the display density.
			while (end > 0 && char.IsLetter (v [end - 1]))
				end--;
			return float.Parse (v.Substring (0, end), CultureInfo.InvariantCulture);
		}

		internal int ParseDimension (string value)
		{
			float f = ParseDimensionF (value);
			int px = (int)(f + (f >= 0 ? .5f : -.5f));
			return px == 0 && f > 0 ? 1 : px;
		}

		internal int ParseColor (string value)
		{
			var hex = Resolve (value).Trim ().TrimStart ('#');
			if (hex.Length <= 4)
				hex = string.Concat (hex.Select (c => new string (c, 2)));
			var argb = Convert.ToUInt32 (hex, 16);
			return (int)(hex.Length <= 6 ? argb | 0xFF000000 : argb);
		}

		internal Drawable ParseDrawable (string value) => value.StartsWith ("@drawable/") ? GetDrawable (IdOf (value)) : new ColorDrawable (new Color (ParseColor (value)));
		public string GetString (int id) => Resolve (Text (Value (id)));
		public string [] GetStringArray (int id) => Value (id).Elements ("item").Select (e => Resolve (Text (e))).ToArray ();

		public int GetInteger (int id)
		{
			// Framework integers other than the two short and medium animation times give 500
			// here. Android throws NotFoundException for an ID it does not know.
			if ((id >> 24) == 1)
				return Android.Resource.Framework (id);
			return int.Parse (Resolve (Text (Value (id))), CultureInfo.InvariantCulture);
		}

		public int GetDimensionPixelSize (int id) => ParseDimension (Text (Value (id)));
		public Color GetColor (int id) => new Color (ParseColor (Text (Value (id))));
		internal Stream OpenRaw (string path) => Assembly.GetManifestResourceStream (path);
		internal Stream OpenDrawablePng (int id) => OpenRaw ("Resources/drawable/" + GetResourceEntryName (id) + ".png");

		internal XElement Xml (string path)
		{
			lock (xml) {
				XElement e;
				if (!xml.TryGetValue (path, out e)) {
					using (var s = OpenRaw (path)) {
						if (s == null)
							throw new NotFoundException (path);
						xml [path] = e = XDocument.Load (s).Root;
					}
				}
				return e;
			}
		}

		internal XElement Layout (int id) => Xml ("Resources/layout/" + GetResourceEntryName (id) + ".xml");

		public Drawable GetDrawable (int id)
		{
			var n = Name (id);
			if (n.Item1 == "color")
				return new ColorDrawable (GetColor (id));
			var path = "Resources/drawable/" + n.Item2;
			if (Assembly.GetManifestResourceInfo (path + ".xml") != null)
				return DrawableInflater.Inflate (Xml (path + ".xml"), this);
			Bitmap b;
			lock (bitmaps) {
				if (!bitmaps.TryGetValue (id, out b)) {
					using (var s = OpenDrawablePng (id)) {
						if (s == null)
							throw new NotFoundException (path);
						bitmaps [id] = b = BitmapFactory.DecodeStream (s);
					}
				}
			}
			return new BitmapDrawable (this, b);
		}

		public TypedArray ObtainAttributes (IAttributeSet set, int [] attrs)
		{
			var a = (XmlAttributeSet)set;
			return new TypedArray (this, attrs.Select (id => a == null ? null : a.Custom (GetResourceEntryName (id))).ToArray ());
		}
	}

	public class TypedArray : Java.Lang.Object
	{
		readonly Resources res;
		readonly string [] values;
		internal TypedArray (Resources res, string [] values) => (this.res, this.values) = (res, values);
		public int GetResourceId (int index, int defValue) => values [index] == null ? defValue : res.IdOf (values [index]);
		public Color GetColor (int index, int defValue) => new Color (values [index] == null ? defValue : res.ParseColor (values [index]));
		public bool GetBoolean (int index, bool defValue) => values [index] == null ? defValue : res.ParseBool (values [index]);
		public int GetInt (int index, int defValue) => values [index] == null ? defValue : (int)res.ParseFloat (values [index]);
		public int GetDimensionPixelSize (int index, int defValue) => values [index] == null ? defValue : res.ParseDimension (values [index]);
		/// <summary>
		/// The body is empty here. Android returns the array to a pool, and the array must not be
		/// used after that.
		/// </summary>
		public void Recycle () { }
	}
}

namespace Android.Util
{
	public class DisplayMetrics : Java.Lang.Object
	{
		public int WidthPixels { get; set; }
		public int HeightPixels { get; set; }
		/// <summary>
		/// Density is fixed at 1, so dp and px are equal. Android reports the device's logical
		/// density.
		/// </summary>
		public float Density { get; set; } = 1;
	}

	public interface IAttributeSet : IJavaObject
	{
		string GetAttributeValue (string namespaceURI, string name);
	}

	class XmlAttributeSet : Java.Lang.Object, IAttributeSet
	{
		readonly XAttribute [] attributes;
		internal readonly Android.Content.Res.Resources Resources;

		internal XmlAttributeSet (XElement e, Android.Content.Res.Resources res)
		{
			attributes = e.Attributes ().Where (a => !a.IsNamespaceDeclaration).ToArray ();
			Resources = res;
		}

		public string GetAttributeValue (string namespaceURI, string name) => (string)attributes.FirstOrDefault (x => x.Name.LocalName == name && (namespaceURI == null || x.Name.NamespaceName == namespaceURI));
		internal string Attr (string name) => GetAttributeValue (global::Android.Content.Res.Resources.AndroidNs.NamespaceName, name);
		internal string Custom (string name) => (string)attributes.FirstOrDefault (x => x.Name.LocalName == name && x.Name.Namespace != global::Android.Content.Res.Resources.AndroidNs) ?? Attr (name);

		internal int Dimension (string name, int defValue)
		{
			var v = Attr (name);
			return v == null ? defValue : Resources.ParseDimension (v);
		}

		internal int LayoutSize (string name)
		{
			var v = Attr (name);
			return v == null || v == "wrap_content" ? -2 : v == "match_parent" || v == "fill_parent" ? -1 : Resources.ParseDimension (v);
		}

		internal Android.Views.GravityFlags Gravity (string name, Android.Views.GravityFlags defValue)
		{
			var v = Attr (name);
			if (v == null)
				return defValue;
			return (Android.Views.GravityFlags)v.Split ('|').Sum (p => (int)Enum.Parse<Android.Views.GravityFlags> (p.Replace ("_", ""), true));
		}
	}

	public static class Log
	{
		static int Write (char level, string tag, string msg)
		{
			// Only warnings and errors are written, to standard error, and Info output is dropped.
			// Android sends every level to logcat, and its Log methods return the number of bytes
			// written rather than 0.
			if (level == 'W' || level == 'E')
				Console.Error.WriteLine ("{0}/{1}: {2}", level, tag, msg);
			return 0;
		}

		static string F (string format, object [] args) => args == null || args.Length == 0 ? format : string.Format (format, args);
		public static int Info (string tag, string format, params object [] args) => Write ('I', tag, F (format, args));
		public static int Warn (string tag, string format, params object [] args) => Write ('W', tag, F (format, args));
		public static int Warn (string tag, Java.Lang.Throwable tr, string format, params object [] args) => Write ('W', tag, F (format, args) + ": " + tr.Message);
		public static int Error (string tag, Java.Lang.Throwable tr, string format, params object [] args) => Write ('E', tag, F (format, args) + ": " + tr.Message);
	}
}

namespace Android
{
	public sealed partial class Resource
	{
		public sealed partial class Integer
		{
			public const int ConfigShortAnimTime = 17694720;
			public const int ConfigMediumAnimTime = 17694721;
		}

		internal static int Framework (int id) => id == Integer.ConfigShortAnimTime ? 200 : id == Integer.ConfigMediumAnimTime ? 400 : 500;
	}
}
