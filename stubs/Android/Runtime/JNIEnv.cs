// Stand-in for the Xamarin.Android runtime (Mono.Android): JNIEnv, a dispatcher to the stand-in Java classes of bound libraries.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Android.Runtime
{
	public struct JValue
	{
		internal object Value;
		public JValue (int value) => Value = value;
		public JValue (IJavaObject value) => Value = value;
	}

	public static class JNIEnv
	{
		class Entry
		{
			public object Java;
			public WeakReference Peer;
		}

		sealed class JavaClass
		{
			public string Name;
			public Type Type;
		}

		sealed class MethodId
		{
			public string Name;
		}

		static readonly object sync = new object ();
		static readonly Dictionary<IntPtr, Entry> entries = new Dictionary<IntPtr, Entry> ();
		static readonly Dictionary<object, IntPtr> java_handles = new Dictionary<object, IntPtr> (ReferenceEqualityComparer.Instance);
		static readonly Dictionary<string, IntPtr> classes = new Dictionary<string, IntPtr> ();
		static readonly Dictionary<string, IntPtr> methods = new Dictionary<string, IntPtr> ();
		static long next;

		internal static IntPtr NewHandle (object java)
		{
			lock (sync) {
				if (java != null && java_handles.TryGetValue (java, out var h))
					return h;
				var handle = new IntPtr (++next);
				entries [handle] = new Entry { Java = java };
				if (java != null)
					java_handles [java] = handle;
				return handle;
			}
		}

		static Entry Get (IntPtr handle)
		{
			lock (sync)
				return handle != IntPtr.Zero && entries.TryGetValue (handle, out var e) ? e : null;
		}

		internal static void SetPeer (IntPtr handle, object peer)
		{
			var e = Get (handle);
			if (e != null)
				e.Peer = new WeakReference (peer);
		}

		internal static object GetPeer (IntPtr handle, Type type)
		{
			var e = Get (handle);
			if (e == null)
				return null;
			var peer = e.Peer == null ? null : e.Peer.Target;
			if (peer != null && type.IsInstanceOfType (peer))
				return peer;
			if (e.Java != null && type.IsInstanceOfType (e.Java))
				return e.Java;
			if (!type.IsInterface && !type.IsAbstract) {
				var ctor = type.GetConstructor (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new [] { typeof (IntPtr), typeof (JniHandleOwnership) }, null);
				if (ctor != null)
					return ctor.Invoke (new object [] { handle, JniHandleOwnership.DoNotTransfer });
			}
			return peer;
		}

		internal static object GetJavaObject (IntPtr handle) => Get (handle)?.Java;

		static object ToJava (object value)
		{
			if (value is IntPtr h) {
				var e = Get (h);
				if (e == null)
					return null;
				return e.Java ?? (e.Peer == null ? null : e.Peer.Target);
			}
			if (value is IJavaObject o && o.Handle != IntPtr.Zero)
				return GetJavaObject (o.Handle) ?? o;
			return value;
		}

		static IntPtr ToHandle (object result) => result == null ? IntPtr.Zero : result is Java.Lang.Object o ? o.EnsureHandle () : NewHandle (result);

		static Type FindJavaType (string jniName)
		{
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies ()) {
				if (asm.IsDynamic)
					continue;
				Type [] types;
				try {
					types = asm.GetTypes ();
				} catch (ReflectionTypeLoadException ex) {
					types = ex.Types.Where (t => t != null).ToArray ();
				}
				foreach (var t in types) {
					if (t.IsInterface || typeof (IJavaObject).IsAssignableFrom (t))
						continue;
					var r = t.GetCustomAttribute<RegisterAttribute> (false);
					if (r != null && r.Name == jniName)
						return t;
				}
			}
			return null;
		}

		public static IntPtr FindClass (string classname)
		{
			lock (sync) {
				if (classes.TryGetValue (classname, out var h))
					return h;
			}
			var cls = new JavaClass { Name = classname, Type = classname.StartsWith ("mono/") ? null : FindJavaType (classname) };
			var handle = NewHandle (cls);
			lock (sync)
				classes [classname] = handle;
			return handle;
		}

		public static IntPtr FindClass (string classname, ref IntPtr cachedJniClassHandle) => cachedJniClassHandle != IntPtr.Zero ? cachedJniClassHandle : (cachedJniClassHandle = FindClass (classname));

		public static IntPtr FindClass (Type type)
		{
			for (var t = type; t != null; t = t.BaseType) {
				var r = t.GetCustomAttribute<RegisterAttribute> (false);
				if (r == null)
					continue;
				var handle = FindClass (r.Name);
				if (((JavaClass)GetJavaObject (handle)).Type != null)
					return handle;
			}
			return IntPtr.Zero;
		}

		/// <summary>
		/// The class handle is ignored, and IDs are shared across classes by name and signature. A
		/// missing method never fails here, while JNI gives a per-class ID or raises
		/// NoSuchMethodError.
		/// </summary>
		public static IntPtr GetMethodID (IntPtr kls, string name, string signature)
		{
			var key = name + signature;
			lock (sync) {
				if (methods.TryGetValue (key, out var h))
					return h;
			}
			var handle = NewHandle (new MethodId { Name = name });
			lock (sync)
				methods [key] = handle;
			return handle;
		}

		static IntPtr Create (IntPtr kls, JValue [] args)
		{
			var cls = GetJavaObject (kls) as JavaClass;
			if (cls == null || cls.Type == null)
				return NewHandle (null);
			var values = args.Select (a => ToJava (a.Value)).ToArray ();
			// The constructor is picked by argument count alone, and the JNI signature is ignored.
			foreach (var ctor in cls.Type.GetConstructors ()) {
				var ps = ctor.GetParameters ();
				if (ps.Length == values.Length)
					return NewHandle (ctor.Invoke (BindingFlags.DoNotWrapExceptions, null, Convert (ps, values), null));
			}
			throw new MissingMethodException (cls.Name, "<init>");
		}

		static object [] Convert (ParameterInfo [] ps, object [] values)
		{
			for (int i = 0; i < ps.Length; i++) {
				var pt = ps [i].ParameterType;
				if (values [i] != null && pt.IsPrimitive && values [i].GetType () != pt)
					values [i] = System.Convert.ChangeType (values [i], pt);
			}
			return values;
		}

		public static IntPtr StartCreateInstance (IntPtr jclass, IntPtr constructorId, params JValue [] constructorParameters) => Create (jclass, constructorParameters);
		public static IntPtr StartCreateInstance (string jniClassName, string signature, params JValue [] constructorParameters) => Create (FindClass (jniClassName), constructorParameters);
		public static IntPtr StartCreateInstance (Type type, string signature, params JValue [] constructorParameters) => Create (FindClass (type), constructorParameters);
		/// <summary>
		/// The body is empty because StartCreateInstance has already run the constructor. In
		/// Xamarin.Android the Start step only allocates the object and the Finish step runs the
		/// constructor.
		/// </summary>
		public static void FinishCreateInstance (IntPtr instance, string signature, params JValue [] constructorParameters) { }
		public static void FinishCreateInstance (IntPtr instance, IntPtr jclass, IntPtr constructorId, params JValue [] constructorParameters) { }

		internal static object Invoke (object target, string name, params object [] args)
		{
			foreach (var m in target.GetType ().GetMethods (BindingFlags.Instance | BindingFlags.Public)) {
				if (m.Name != name)
					continue;
				var ps = m.GetParameters ();
				// The method is matched by name and parameter count only, not by JNI signature.
				if (ps.Length == args.Length)
					return m.Invoke (target, BindingFlags.DoNotWrapExceptions, null, Convert (ps, args), null);
			}
			throw new MissingMethodException (target.GetType ().FullName, name);
		}

		static object Call (IntPtr jobject, IntPtr jmethod, JValue [] args)
		{
			var target = ToJava (jobject);
			var m = (MethodId)GetJavaObject (jmethod);
			return Invoke (target, m.Name, args.Select (a => ToJava (a.Value)).ToArray ());
		}

		public static void CallVoidMethod (IntPtr jobject, IntPtr jmethod, params JValue [] parms) { Call (jobject, jmethod, parms); }
		public static int CallIntMethod (IntPtr jobject, IntPtr jmethod, params JValue [] parms) { return System.Convert.ToInt32 (Call (jobject, jmethod, parms)); }
		public static IntPtr CallObjectMethod (IntPtr jobject, IntPtr jmethod, params JValue [] parms) { return ToHandle (Call (jobject, jmethod, parms)); }
		/// <summary>
		/// The class argument is ignored, so nonvirtual calls dispatch virtually, unlike JNI.
		/// </summary>
		public static void CallNonvirtualVoidMethod (IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue [] parms) { Call (jobject, jmethod, parms); }
		public static int CallNonvirtualIntMethod (IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue [] parms) { return CallIntMethod (jobject, jmethod, parms); }
		public static IntPtr CallNonvirtualObjectMethod (IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue [] parms) { return CallObjectMethod (jobject, jmethod, parms); }

		public static IntPtr ToLocalJniHandle (IJavaObject value) => ToHandle (value);

		public static IntPtr GetObjectClass (IntPtr jobject)
		{
			var java = ToJava (jobject);
			var r = java == null ? null : java.GetType ().GetCustomAttribute<RegisterAttribute> (false);
			return r == null ? IntPtr.Zero : FindClass (r.Name);
		}

		public static bool IsInstanceOf (IntPtr jobject, IntPtr jclass)
		{
			var cls = GetJavaObject (jclass) as JavaClass;
			var java = ToJava (jobject);
			// An unknown class, or one with no matching type, answers true.
			return cls == null || cls.Type == null || cls.Type.IsInstanceOfType (java);
		}

		public static string GetClassNameFromInstance (IntPtr jobject) => ToJava (jobject)?.GetType ().FullName;
		/// <summary>
		/// The same handle is returned, and the delete calls below do nothing, so entries are never
		/// freed. JNI creates and releases distinct references.
		/// </summary>
		public static IntPtr NewGlobalRef (IntPtr jobject) => jobject;
		public static void DeleteLocalRef (IntPtr jobject) { }
		public static void DeleteGlobalRef (IntPtr jobject) { }
	}
}
