// Stand-in for the Xamarin.Android runtime (Mono.Android): Java.Lang, Java.IO, Java.Interop and Android.Runtime basics.
using System;
using System.Collections;
using System.Collections.Generic;
using Android.Runtime;

namespace Java.Lang
{
	public class Object : IJavaObject, IDisposable
	{
		IntPtr handle;
		public Object () { }

		public Object (IntPtr handle, JniHandleOwnership transfer)
		{
			if (handle != IntPtr.Zero)
				SetHandle (handle, transfer);
		}

		public IntPtr Handle => handle;
		protected virtual IntPtr ThresholdClass => IntPtr.Zero;
		protected virtual Type ThresholdType => typeof (Object);

		protected void SetHandle (IntPtr value, JniHandleOwnership transfer)
		{
			handle = value;
			JNIEnv.SetPeer (value, this);
		}

		internal IntPtr EnsureHandle ()
		{
			if (handle == IntPtr.Zero)
				SetHandle (JNIEnv.NewHandle (null), JniHandleOwnership.DoNotTransfer);
			return handle;
		}

		public static T GetObject<T> (IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject => JNIEnv.GetPeer (handle, typeof (T)) as T;
		public static T GetObject<T> (IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject => GetObject<T> (handle, transfer);
		public void Dispose () => Dispose (true);

		/// <summary>
		/// This is empty here. In Mono.Android, Dispose releases the JNI reference held for the
		/// Java peer.
		/// </summary>
		protected virtual void Dispose (bool disposing)
		{
		}
	}

	public interface ICharSequence : IJavaObject
	{
	}

	public sealed class String : Object, ICharSequence
	{
		string value;
		public String (string value) => this.value = value;
		public override string ToString () => value;
	}

	public sealed class Class : Object
	{
		internal Type Type;
		public static Class FromType (Type type) => new Class { Type = type };
	}

	public static class JavaSystem
	{
		public static long CurrentTimeMillis () => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds ();
	}

	[Register ("java/lang/Runnable", "", "Java.Lang.IRunnableInvoker")]
	public interface IRunnable : IJavaObject
	{
		void Run ();
	}

	public class Throwable : System.Exception, IJavaObject
	{
		public Throwable (string message) : base (message) { }
		public IntPtr Handle => IntPtr.Zero;
		public void Dispose () { }
	}

	public class Exception : Throwable
	{
		public Exception (string message) : base (message) { }
	}

	public class RuntimeException : Exception
	{
		public RuntimeException (string message) : base (message) { }
	}

	public class SecurityException : RuntimeException
	{
		public SecurityException (string message) : base (message) { }
	}

	public class IllegalArgumentException : RuntimeException
	{
		public IllegalArgumentException (string message) : base (message) { }
	}

	public class IllegalStateException : RuntimeException
	{
		public IllegalStateException (string message) : base (message) { }
	}

	public class UnsupportedOperationException : RuntimeException
	{
		public UnsupportedOperationException (string message) : base (message) { }
	}
}

namespace Java.IO
{
	public class File : Java.Lang.Object
	{
		public File (string path) => Path = path;
		public string Path { get; private set; }
		public string AbsolutePath => System.IO.Path.GetFullPath (Path);
		public override string ToString () => Path;
	}

	public sealed class FileDescriptor : Java.Lang.Object
	{
		Func<System.IO.Stream> open;
		internal FileDescriptor (Func<System.IO.Stream> open) => this.open = open;
		internal System.IO.Stream Open () => open ();
	}

	public class IOException : Java.Lang.Exception
	{
		public IOException (string message) : base (message) { }
	}
}

namespace Java.Interop
{
	public static class EventHelper
	{
		public static void AddEventHandler<TInterface, TImplementor> (ref WeakReference implementor, Func<TImplementor> creator, Action<TInterface> setListener, Action<TImplementor> add)
			where TImplementor : Java.Lang.Object, TInterface
		{
			var impl = implementor == null ? null : implementor.Target as TImplementor;
			if (impl == null) {
				impl = creator ();
				implementor = new WeakReference (impl, true);
				setListener (impl);
			}
			add (impl);
		}

		public static void RemoveEventHandler<TInterface, TImplementor> (ref WeakReference implementor, Func<TImplementor, bool> empty, Action<TInterface> unsetListener, Action<TImplementor> remove)
			where TImplementor : Java.Lang.Object, TInterface
		{
			var impl = implementor == null ? null : implementor.Target as TImplementor;
			if (impl == null)
				return;
			remove (impl);
			if (empty (impl)) {
				unsetListener (impl);
				impl.Dispose ();
				implementor = null;
			}
		}
	}
}

namespace Android.Runtime
{
	public interface IJavaObject : IDisposable
	{
		IntPtr Handle { get; }
	}

	public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1 }

	[AttributeUsage (AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Constructor | AttributeTargets.Field)]
	public sealed class RegisterAttribute : Attribute
	{
		public RegisterAttribute (string name) => Name = name;
		public RegisterAttribute (string name, string signature, string connector) => (Name, Signature, Connector) = (name, signature, connector);
		public string Name { get; private set; }
		public string Signature { get; set; }
		public string Connector { get; set; }
		public bool DoNotGenerateAcw { get; set; }
	}

	[AttributeUsage (AttributeTargets.Assembly)]
	public sealed class ResourceDesignerAttribute : Attribute
	{
		public ResourceDesignerAttribute (string fullName) => FullName = fullName;
		public string FullName { get; set; }
		public bool IsApplication { get; set; }
	}

	public static class ResourceIdManager
	{
		/// <summary>
		/// This does nothing here. Mono.Android uses it to update library resource ids to the
		/// application's values.
		/// </summary>
		public static void UpdateIdValues () { }
	}

	public static class JNINativeWrapper
	{
		/// <summary>
		/// The delegate comes back unchanged. Mono.Android wraps it so that managed exceptions are
		/// marshalled across the JNI boundary.
		/// </summary>
		public static Delegate CreateDelegate (Delegate dlg) => dlg;
	}

	public static class Extensions
	{
		/// <summary>
		/// This is a plain C# cast, so it throws InvalidCastException when the type does not
		/// implement T. Mono.Android's JavaCast can instead wrap the underlying Java object as the
		/// requested Java type.
		/// </summary>
		public static T JavaCast<T> (this IJavaObject instance) where T : class, IJavaObject => (T)instance;
	}

	public class JavaList : Java.Lang.Object, IList
	{
		readonly List<object> items = new List<object> ();
		public JavaList () { }

		public JavaList (IEnumerable items)
		{
			foreach (var item in items)
				this.items.Add (item);
		}

		public object this [int index] {
			get => items [index];
			set => items [index] = value;
		}

		public int Count => items.Count;
		public bool IsFixedSize => false;
		public bool IsReadOnly => false;
		public bool IsSynchronized => false;
		public object SyncRoot => this;
		public int Add (object value) { items.Add (value); return items.Count - 1; }
		public void Clear () => items.Clear ();
		public bool Contains (object value) => items.Contains (value);
		public int IndexOf (object value) => items.IndexOf (value);
		public void Insert (int index, object value) => items.Insert (index, value);
		public void Remove (object value) => items.Remove (value);
		public void RemoveAt (int index) => items.RemoveAt (index);
		public void CopyTo (Array array, int index) => ((ICollection)items).CopyTo (array, index);
		public IEnumerator GetEnumerator () => items.GetEnumerator ();
	}
}
