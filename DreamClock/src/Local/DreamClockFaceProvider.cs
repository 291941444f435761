/*
 * Exposes the cached clock face images as a read-only content provider. GenerateUriForCurrent
 * builds a content URI under this authority, with a timestamp path segment and any supplied query
 * parameters. When a client opens that URI, GetFile reads the faceType parameter to choose between
 * the keyguard and home screen PNGs in the application's private files directory. Every other
 * provider operation throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using Java.IO;
using Android.Net;
using Android.Database;
using Android.OS;
using Android.Support.V4.Content;
using Android.Content.Res;
using Android.Util;
using Android.Content;
using Uri = Android.Net.Uri;

namespace DreamClock.Local
{	
	[ContentProvider(new string[]{Authority}, Exported=true)]
	public class DreamClockFaceProvider : ContentProvider
	{	
		public const string Authority = "org.obvador.dreamclock.ClockFace";
		public const string HomeScreenFaceCacheFilename = "home_screen.png";
		public const string KeyguardFaceCacheFilename = "keyguard.png";
		public const string FaceTypeQueryParameterKey = "faceType";
		
		public const string FaceTypeHomeScreen = "homescreen";
		public const string FaceTypeKeyguard = "keyguard";
		
		public DreamClockFaceProvider ()
		{
		}

		public override bool OnCreate ()
		{
			Log.Info ("ContentProvider", "OnCreate");
			return true;
		}
	
		public static Uri GenerateUriForCurrent(IDictionary<string, string> queryParameters)
		{
			// Seconds since the Unix epoch, computed as a double, so the path segment may include
			// a fractional part.
			double unix_time = (DateTime.UtcNow - new DateTime(1970, 1, 1) ).TotalSeconds;
			var builder = new Uri.Builder ();
			builder.Scheme ("content")
				.Authority (Authority)
				.Path ("/")
				.AppendPath ("current")
				.AppendPath ("" + unix_time);//append the time to ensure a cache miss every time we go to this uri

			//Append the options from the config on our uri.
			if(queryParameters != null)
			{
				// Each dictionary entry becomes one query parameter, for example the faceType key
				// that GetFile reads back.
				foreach (var key in queryParameters.Keys) 
				{
					builder.AppendQueryParameter (key, queryParameters [key]);	
				}
			}
			return builder.Build ();
		}	
		

		public override global::Android.OS.ParcelFileDescriptor OpenFile (global::Android.Net.Uri uri, string mode)
		{
			// The file is always opened read-only, and the requested mode is not consulted.
			return Android.OS.ParcelFileDescriptor.Open(GetFile(uri), Android.OS.ParcelFileMode.ReadOnly);
		}
		
		public override AssetFileDescriptor OpenAssetFile (Uri uri, string mode)
		{
			var pfd = OpenFile (uri, mode);
			if (pfd != null) {
				// The descriptor covers the whole file from offset 0 with an unknown length.
				return new AssetFileDescriptor (pfd, 0, AssetFileDescriptor.UnknownLength);
			} else {
				return null;
			}
		}


		private Java.IO.File GetFile(Uri uri)
		{
			var face_type = uri.GetQueryParameter (DreamClockFaceProvider.FaceTypeQueryParameterKey);
			// Only an exact match on the keyguard value selects the keyguard image. Any other
			// value, including a missing parameter, falls through to the home screen image.
			if (face_type == DreamClockFaceProvider.FaceTypeKeyguard) {
				return DreamApplication.Instance.GetFileStreamPath (DreamClockFaceProvider.KeyguardFaceCacheFilename);
			} else {
				return DreamApplication.Instance.GetFileStreamPath (DreamClockFaceProvider.HomeScreenFaceCacheFilename);
			}
		}

		#region ContentProvider Stubs
		public override int Delete (Uri uri, string selection, string[] selectionArgs)
		{
			throw new NotSupportedException ();
		}

		public override string GetType (Uri uri)
		{
			throw new NotSupportedException ();
		}

		public override Uri Insert (Uri uri, ContentValues values)
		{
			throw new NotSupportedException ();
		}

		public override ICursor Query (Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
		{
			throw new NotSupportedException ();
		}

		public override int Update (Uri uri, ContentValues values, string selection, string[] selectionArgs)
		{
			throw new NotSupportedException ();
		}
		#endregion
	}
	

}
