// Stand-in for the Android platform (Mono.Android): bundles, Build, binders and parcels.
using System;
using System.Collections;
using System.Collections.Generic;
using Android.Runtime;

namespace Android.OS
{
	public sealed class Bundle : Java.Lang.Object
	{
		internal readonly Dictionary<string, object> map;

		public Bundle ()
		{
			map = new Dictionary<string, object> ();
		}

		public Bundle (Bundle b)
		{
			map = new Dictionary<string, object> (b.map);
		}

		T Get<T> (string key, T defaultValue) => map.TryGetValue (key, out var v) && v is T t ? t : defaultValue;

		public bool ContainsKey (string key) => map.ContainsKey (key);
		public void PutString (string key, string value) => map [key] = value;
		public string GetString (string key) => Get<string> (key, null);
		public void PutInt (string key, int value) => map [key] = value;
		public int GetInt (string key) => Get (key, 0);
		public int GetInt (string key, int defaultValue) => Get (key, defaultValue);
		public bool GetBoolean (string key) => Get (key, false);
		public int [] GetIntArray (string key) => Get<int []> (key, null);
	}

	public static class Build
	{
		public static class VERSION
		{
			/// <summary>
			/// This is always KitKat here. Android reports the API level of the device the code
			/// runs on.
			/// </summary>
			public static BuildVersionCodes SdkInt => BuildVersionCodes.Kitkat;
		}
	}

	public enum BuildVersionCodes
	{
		JellyBeanMr2 = 18,
		Kitkat = 19,
	}

	public interface IInterface
	{
		IBinder AsBinder ();
	}

	public interface IBinder
	{
		bool Transact (int code, Parcel data, Parcel reply, TransactionFlags flags);
		IInterface QueryLocalInterface (string descriptor);
	}

	[Flags]
	public enum TransactionFlags
	{
	}

	public static class BinderConsts
	{
		public const int InterfaceTransaction = 0x5f4e5446;
	}

	public class Binder : Java.Lang.Object, IBinder
	{
		IInterface owner;
		string descriptor;

		public void AttachInterface (IInterface owner, string descriptor)
		{
			this.owner = owner;
			this.descriptor = descriptor;
		}

		public IInterface QueryLocalInterface (string descriptor)
		{
			return descriptor == this.descriptor ? owner : null;
		}

		public bool Transact (int code, Parcel data, Parcel reply, TransactionFlags flags)
		{
			data.pos = 0;
			bool done = OnTransact (code, data, reply, (int) flags);
			if (reply != null)
				reply.pos = 0;
			return done;
		}

		protected virtual bool OnTransact (int code, Parcel data, Parcel reply, int flags)
		{
			if (code != BinderConsts.InterfaceTransaction)
				return false;
			reply.WriteString (descriptor);
			return true;
		}
	}

	public interface IParcelable
	{
		int DescribeContents ();
		void WriteToParcel (Parcel dest, ParcelableWriteFlags flags);
	}

	public interface IParcelableCreator
	{
		Java.Lang.Object CreateFromParcel (Parcel source);
		Java.Lang.Object [] NewArray (int size);
	}

	[Flags]
	public enum ParcelableWriteFlags
	{
		None = 0,
	}

	// Keeps the written values in order: what is read back is what was written, in that order.
	public sealed class Parcel : Java.Lang.Object
	{
		readonly List<object> items = new List<object> ();
		internal int pos;

		public static Parcel Obtain ()
		{
			return new Parcel ();
		}

		public void Recycle ()
		{
			items.Clear ();
			pos = 0;
		}

		object Read () => pos < items.Count ? items [pos++] : null;

		public void WriteInterfaceToken (string interfaceName) => items.Add (interfaceName);

		public void EnforceInterface (string interfaceName)
		{
			if ((string) Read () != interfaceName)
				throw new Java.Lang.SecurityException ("Binder invocation to an incorrect interface");
		}

		public void WriteNoException () => WriteInt (0);

		public void ReadException ()
		{
			int code = ReadInt ();
			if (code != 0)
				throw new Java.Lang.RuntimeException ("Unknown exception code: " + code + " msg " + ReadString ());
		}

		public void WriteString (string val) => items.Add (val);
		public string ReadString () => (string) Read ();
		public void WriteInt (int val) => items.Add (val);
		/// <summary>
		/// Values are kept as objects, not bytes. Reading an int where something else was written
		/// gives 0, unlike Android, which reinterprets the raw data.
		/// </summary>
		public int ReadInt () => Read () is int i ? i : 0;

		public void WriteTypedList (IList val)
		{
			if (val == null) {
				WriteInt (-1);
				return;
			}
			WriteInt (val.Count);
			foreach (IParcelable p in val) {
				WriteInt (p == null ? 0 : 1);
				p?.WriteToParcel (this, ParcelableWriteFlags.None);
			}
		}

		public IList CreateTypedArrayList (IParcelableCreator c)
		{
			int n = ReadInt ();
			if (n < 0)
				return null;
			var list = new JavaList ();
			for (int i = 0; i < n; i++)
				list.Add (ReadInt () != 0 ? c.CreateFromParcel (this) : null);
			return list;
		}
	}

	public class ParcelFileDescriptor : Java.Lang.Object
	{
		internal readonly string path;

		ParcelFileDescriptor (string path)
		{
			this.path = path;
		}

		public static ParcelFileDescriptor Open (Java.IO.File file, ParcelFileMode mode)
		{
			if (!System.IO.File.Exists (file.AbsolutePath))
				throw new Java.IO.IOException ("open failed: ENOENT (No such file or directory): " + file.AbsolutePath);
			return new ParcelFileDescriptor (file.AbsolutePath);
		}

		public Java.IO.FileDescriptor FileDescriptor => new Java.IO.FileDescriptor (() => System.IO.File.OpenRead (path));
		/// <summary>
		/// This does nothing here. Android's Close releases the underlying file descriptor.
		/// </summary>
		public void Close () { }
	}

	[Flags]
	public enum ParcelFileMode
	{
		ReadOnly = 0x10000000,
	}
}
