// The start: a console that does the device's part (stand-in for a phone running DreamClock).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using StandIn;

namespace Shell
{
	static class Program
	{
		static int Main (string [] args)
		{
			using (var device = new Device ()) {
				device.Output += line => Console.WriteLine (line);
				device.Install (typeof (DreamClock.MainActivity).Assembly);
				var input = args.Length > 0 ? new StreamReader (args [0]) : Console.In;
				string line;
				while ((line = input.ReadLine ()) != null) {
					var words = Split (line);
					if (words.Count == 0 || words [0].StartsWith ("#"))
						continue;
					try {
						Run (device, words);
					} catch (Exception e) {
						Console.WriteLine ("error: {0}: {1}", line.Trim (), e.Message);
					}
				}
			}
			return 0;
		}

		static List<string> Split (string line)
		{
			var words = new List<string> ();
			foreach (Match m in Regex.Matches (line, "\"([^\"]*)\"|(\\S+)"))
				words.Add (m.Groups [1].Success ? m.Groups [1].Value : m.Groups [2].Value);
			return words;
		}

		static void Run (Device device, List<string> w)
		{
			switch (w [0]) {
			case "start":
				device.Start (w.Count > 1 && w [1] != "landscape" ? w [1] : null, w.Contains ("landscape"));
				break;
			case "tap":
				var id = w [1].Split ('/');
				device.Tap (id [0], id.Length > 1 ? int.Parse (id [1]) : -1);
				break;
			case "touch":
				device.Touch (float.Parse (w [1]), float.Parse (w [2]));
				break;
			case "item":
				device.Item (w [1], int.Parse (w [2]));
				break;
			case "page":
				device.Page (int.Parse (w [1]));
				break;
			case "seek":
				device.Seek (w [1], int.Parse (w [2]));
				break;
			case "dialog":
				device.Dialog (w [1] == "positive");
				break;
			case "back":
				device.Back ();
				break;
			case "pause":
				device.Pause ();
				break;
			case "resume":
				device.Resume ();
				break;
			case "wait":
				device.Wait (int.Parse (w [1]));
				break;
			case "dump":
				Console.Write (device.Dump ());
				break;
			case "shot":
				device.Shot (w [1]);
				Console.WriteLine ("shot: " + w [1]);
				break;
			case "wallpaper":
				device.SetWallpaper (w [1]);
				break;
			case "dream":
				device.Dream ();
				break;
			case "screen":
				device.Screen (w [1] == "on");
				break;
			case "dashclock":
				if (w [1] == "install")
					device.InstallPackage ("net.nurik.roman.dashclock", typeof (Com.Google.Android.Apps.Dashclock.WidgetClickProxyActivity).Assembly);
				else
					DashClock.DashClockService.Publish (w [2], w [3], w.Count > 4 ? w [4] : null);
				break;
			case "widget":
				Widget (device, w);
				break;
			default:
				throw new ArgumentException ("unknown command");
			}
		}

		static void Widget (Device device, List<string> w)
		{
			if (w [1] == "add") {
				var id = w.Count > 4 ? device.AddWidget (w [2] == "home", int.Parse (w [3]), int.Parse (w [4])) : device.AddWidget (w [2] == "home");
				Console.WriteLine ("widget: " + id);
				return;
			}
			var widget = int.Parse (w [1]);
			switch (w [2]) {
			case "image":
				device.WidgetImage (widget, w [3]);
				Console.WriteLine ("image: " + w [3]);
				break;
			case "click":
				device.WidgetClick (widget);
				break;
			case "list":
				foreach (var row in device.WidgetList (widget))
					Console.WriteLine ("row: " + row);
				break;
			case "row":
				device.WidgetRow (widget, int.Parse (w [3]));
				break;
			default:
				throw new ArgumentException ("unknown widget command");
			}
		}
	}
}
