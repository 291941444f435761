// Stand-in for the Android platform (Mono.Android): Android.Net.Uri.
using System.Text;

namespace Android.Net
{
	public class Uri : Java.Lang.Object
	{
		readonly string text;
		readonly string scheme, authority, path, query;

		Uri (string text)
		{
			this.text = text;
			int hash = text.IndexOf ('#');
			string rest = hash < 0 ? text : text.Substring (0, hash);
			int colon = rest.IndexOf (':');
			if (colon > 0 && char.IsLetter (rest [0]) && rest.IndexOfAny (new [] { '/', '?' }, 0, colon) < 0) {
				scheme = rest.Substring (0, colon);
				rest = rest.Substring (colon + 1);
			}
			if (scheme != null && !rest.StartsWith ("/"))
				return;
			int q = rest.IndexOf ('?');
			if (q >= 0) {
				query = rest.Substring (q + 1);
				rest = rest.Substring (0, q);
			}
			if (rest.StartsWith ("//")) {
				int slash = rest.IndexOf ('/', 2);
				authority = slash < 0 ? rest.Substring (2) : rest.Substring (2, slash - 2);
				rest = slash < 0 ? "" : rest.Substring (slash);
			}
			path = Decode (rest);
		}

		public static Uri Parse (string uriString)
		{
			return new Uri (uriString);
		}

		public string Scheme => scheme;
		public string Authority => authority == null ? null : Decode (authority);
		public string Path => path;

		public string GetQueryParameter (string key)
		{
			if (query == null)
				return null;
			foreach (var pair in query.Split ('&')) {
				int eq = pair.IndexOf ('=');
				if (Decode (eq < 0 ? pair : pair.Substring (0, eq)) == key)
					return eq < 0 ? "" : Decode (pair.Substring (eq + 1).Replace ('+', ' '));
			}
			return null;
		}

		public override string ToString ()
		{
			return text;
		}

		public override bool Equals (object obj)
		{
			return obj is Uri u && u.text == text;
		}

		public override int GetHashCode ()
		{
			return text.GetHashCode ();
		}

		internal static string Encode (string s)
		{
			// EscapeDataString also escapes ! ' ( ) *, which Android's Uri.Encode leaves as they
			// are.
			return System.Uri.EscapeDataString (s);
		}

		internal static string Decode (string s)
		{
			return System.Uri.UnescapeDataString (s);
		}

		public sealed class Builder : Java.Lang.Object
		{
			string scheme, authority, query;
			readonly StringBuilder path = new StringBuilder ();

			public Builder Scheme (string scheme)
			{
				this.scheme = scheme;
				return this;
			}

			public Builder Authority (string authority)
			{
				this.authority = authority;
				return this;
			}

			public Builder Path (string path)
			{
				// The path is stored without encoding, whereas Android's Builder encodes it and
				// keeps only '/' as is.
				this.path.Clear ().Append (path);
				return this;
			}

			public Builder AppendPath (string newSegment)
			{
				if (path.Length == 0 || path [path.Length - 1] != '/')
					path.Append ('/');
				path.Append (Encode (newSegment));
				return this;
			}

			public Builder AppendQueryParameter (string key, string value)
			{
				query = (query == null ? "" : query + "&") + Encode (key) + "=" + Encode (value);
				return this;
			}

			public Uri Build ()
			{
				var s = new StringBuilder ();
				if (scheme != null)
					s.Append (scheme).Append (':');
				if (authority != null)
					s.Append ("//").Append (Encode (authority));
				if (authority != null && path.Length > 0 && path [0] != '/')
					s.Append ('/');
				s.Append (path);
				if (query != null)
					s.Append ('?').Append (query);
				return new Uri (s.ToString ());
			}
		}
	}
}
