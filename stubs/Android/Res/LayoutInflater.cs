// Stand-in for the Android platform (Mono.Android): LayoutInflater, building views from the app's embedded layout XML.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
	public class LayoutInflater : Java.Lang.Object
	{
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type> ();

		public Context Context { get; private set; }

		protected LayoutInflater (Context context) => Context = context;
		public static LayoutInflater From (Context context) => new LayoutInflater (context);
		public static LayoutInflater FromContext (Context context) => From (context);
		public View Inflate (int resource, ViewGroup root) => Inflate (resource, root, root != null);

		public View Inflate (int resource, ViewGroup root, bool attachToRoot)
		{
			var res = Context.Resources;
			var xml = res.Layout (resource);
			// Android throws an InflateException for merge unless root is non-null and
			// attachToRoot is true. Here both are skipped, so a null root fails only on its first
			// child.
			if (xml.Name.LocalName == "merge") {
				Children (xml, root, res);
				return root;
			}
			var attrs = new XmlAttributeSet (xml, res);
			var view = Create (xml, attrs);
			ViewGroup.LayoutParams lp = null;
			if (root != null) {
				lp = root.GenerateLayoutParams (attrs);
				if (!attachToRoot)
					view.LayoutParameters = lp;
			}
			Children (xml, view as ViewGroup, res);
			view.FinishInflate ();
			if (root != null && attachToRoot) {
				root.AddView (view, lp);
				return root;
			}
			return view;
		}

		void Children (XElement xml, ViewGroup parent, Content.Res.Resources res)
		{
			// Every element is taken as a view class, so include, requestFocus and tag fail to
			// resolve here instead of being handled as Android does.
			foreach (var e in xml.Elements ()) {
				var attrs = new XmlAttributeSet (e, res);
				var view = Create (e, attrs);
				var lp = parent.GenerateLayoutParams (attrs);
				Children (e, view as ViewGroup, res);
				view.FinishInflate ();
				parent.AddView (view, lp);
			}
		}

		View Create (XElement e, XmlAttributeSet attrs)
		{
			var type = Resolve (e.Name.LocalName, attrs.Resources.Assembly);
			var ctor = type.GetConstructor (new [] { typeof (Context), typeof (IAttributeSet) });
			var view = ctor != null ? (View)ctor.Invoke (BindingFlags.DoNotWrapExceptions, null, new object [] { Context, attrs }, null)
				: (View)Activator.CreateInstance (type, BindingFlags.DoNotWrapExceptions | BindingFlags.Public | BindingFlags.Instance, null, new object [] { Context }, null);
			view.InitInflated (Context, attrs);
			return view;
		}

		static Type Resolve (string tag, Assembly app)
		{
			lock (types) {
				Type t;
				if (types.TryGetValue (tag, out t))
					return t;
				t = Find (tag);
				if (t == null) {
					foreach (var name in app.GetReferencedAssemblies ())
						Assembly.Load (name);
					t = Find (tag);
				}
				if (t == null)
					throw new Java.Lang.RuntimeException ("Binary XML file: Error inflating class " + tag);
				return types [tag] = t;
			}
		}

		static Type Find (string tag)
		{
			if (!tag.Contains ("."))
				return typeof (View).Assembly.GetTypes ().FirstOrDefault (x => x.Name == tag && typeof (View).IsAssignableFrom (x) && (x.Namespace == "Android.Widget" || x.Namespace == "Android.Views"));
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies ()) {
				if (asm.IsDynamic)
					continue;
				Type [] all;
				try {
					all = asm.GetTypes ();
				} catch (ReflectionTypeLoadException ex) {
					all = ex.Types.Where (x => x != null).ToArray ();
				}
				foreach (var x in all) {
					if (!typeof (View).IsAssignableFrom (x))
						continue;
					if (string.Equals (x.FullName, tag, StringComparison.OrdinalIgnoreCase))
						return x;
					var r = x.GetCustomAttribute<RegisterAttribute> (false);
					if (r != null && r.Name.Replace ('/', '.').Replace ('$', '.') == tag)
						return x;
				}
			}
			return null;
		}
	}
}
