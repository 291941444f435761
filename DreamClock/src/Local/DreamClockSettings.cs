/*
 * Persists flags, cancelled widget IDs and clock models in one private shared-preferences file.
 * The boolean properties use their own names as preference keys through the caller-name helpers.
 * Clock models are stored as JSON strings under a key per clock, and every write is committed at
 * once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json;
using Android.Content;
using DreamClock.Data;

namespace DreamClock.Local
{
	public class DreamClockSettings : IDreamClockModelStore
	{
		public const string HOMESCREEN_CLOCK_MODEL_ID = "homescreen_clock_model";
		public const string KEYGUARD_CLOCK_MODEL_ID = "lockscreen_clock_model";
		public const string DAYDREAM_CLOCK_MODEL_ID = "daydream_clock_model";
		const string CANCELLED_WIDGET_IDS_KEY = "cancelled_widget_ids";

		ISharedPreferences preferences;

		public DreamClockSettings (Context context)
		{
			preferences = context.GetSharedPreferences ("dreamclock_settings", FileCreationMode.Private);
		}

		/// <summary>
		/// Get and Put receive this property's name as the key, so renaming the property would lose
		/// its stored value.
		/// </summary>
		public bool HasPurchasedEmojiPack1 { get { return Get (); } set { Put (value); } }

		public bool HasSelectedClockElement { get { return Get (); } set { Put (value); } }

		public bool ShowWallpaperInConfig { get { return Get (); } set { Put (value); } }

		public bool HasSeenHelp { get { return Get (); } set { Put (value); } }

		public ICollection<int> CancelledWidgetIds
		{
			get {
				var ids = preferences.GetString (CANCELLED_WIDGET_IDS_KEY, "");
				// The IDs are stored as one comma-joined string; an empty or missing string gives
				// an empty set, and duplicates collapse, e.g. "3,7,3" gives {3, 7}.
				return new HashSet<int> (ids.Split (',', StringSplitOptions.RemoveEmptyEntries).Select (int.Parse));
			}
		}

		public void AddCancelledWidgetId (int id)
		{
			// Each call reads a fresh set, adds the ID and writes the whole list back.
			var ids = CancelledWidgetIds;
			ids.Add (id);
			preferences.Edit ().PutString (CANCELLED_WIDGET_IDS_KEY, string.Join (",", ids)).Commit ();
		}

		public DreamClockModel GetClockModel ()
		{
			return GetClockModel (HOMESCREEN_CLOCK_MODEL_ID);
		}

		public DreamClockModel GetClockModel (string clockId)
		{
			var json = preferences.GetString (clockId, null);
			// A clock with nothing stored under its key gets a new model with the constructor
			// defaults.
			return json == null ? new DreamClockModel () : JsonSerializer.Deserialize<DreamClockModel> (json);
		}

		public void SaveClockModel (DreamClockModel model, Action completed)
		{
			SaveClockModel (model, HOMESCREEN_CLOCK_MODEL_ID, completed);
		}

		public void SaveClockModel (DreamClockModel model, string clockId, Action completed)
		{
			preferences.Edit ().PutString (clockId, JsonSerializer.Serialize (model)).Commit ();
			// The callback runs synchronously, after the commit has returned.
			if (completed != null)
				completed ();
		}

		bool Get ([CallerMemberName] string key = null)
		{
			return preferences.GetBoolean (key, false);
		}

		void Put (bool value, [CallerMemberName] string key = null)
		{
			preferences.Edit ().PutBoolean (key, value).Commit ();
		}
	}
}
