// A plain stand-in for the game's server, which is not rebuilt here. It answers the cloud
// functions the scripts call (getImg, saveClicks, dameMensaje) and keeps saved objects, from a
// small catalogue of samples in ServerData/ beside the program and from what it was sent, in
// memory for the run. It prints one line for each call it receives.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Parse
{
	public static class GameServer
	{
		class Sample {
			public string id, kind, image, mask;
		}

		static List<Sample> catalogue;
		static List<IDictionary<string, object>> clicks = new List<IDictionary<string, object>>();
		static Dictionary<string, List<IDictionary<string, object>>> saved = new Dictionary<string, List<IDictionary<string, object>>>();

		public static string Version {
			get {
				string v = Environment.GetEnvironmentVariable("GAME_SERVER_VERSION");
				return string.IsNullOrEmpty(v) ? "40" : v;
			}
		}

		static string Folder {
			get { return Path.GetFullPath(Path.Combine(Engine.DataPath, "ServerData")); }
		}

		public static object Call(string name, IDictionary<string, object> p) {
			Engine.Say(("server: " + name + " " + Text(p)).TrimEnd());
			switch (name) {
			case "getImg":
				return GetImg(p);
			case "saveClicks":
				clicks.Add(new Dictionary<string, object>(p));
				return "ok";
			case "dameMensaje":
				return Message(Value(p, "lang"));
			default:
				throw new Exception("function not found: " + name);
			}
		}

		public static void Save(string className, IDictionary<string, object> fields) {
			Engine.Say("server: saved " + className + " " + Text(fields));
			if (!saved.ContainsKey(className)) {
				saved[className] = new List<IDictionary<string, object>>();
			}
			saved[className].Add(fields);
		}

		// state:::id:::image URL:::mask URL; state 0 a sample, 1 wrong version, 2 none left.
		static string GetImg(IDictionary<string, object> p) {
			if (Value(p, "version") != Version) {
				return "1:::::::::";
			}
			string kind = Value(p, "entrenaOdesco");
			string[] seen = (Value(p, "yaVistas") ?? "").Split(',').Select(s => s.Trim()).ToArray();
			foreach (Sample s in Catalogue()) {
				if (s.kind == kind && !seen.Contains(s.id)) {
					return "0:::" + s.id + ":::" + Url(s.image) + ":::" + Url(s.mask);
				}
			}
			return "2:::::::::";
		}

		static string Message(string lang) {
			int taps = 0;
			foreach (IDictionary<string, object> c in clicks) {
				string m = Value(c, "clicks") ?? "";
				taps += m.Count(ch => ch == '{');
			}
			if (lang == "Spanish") {
				return "Los jugadores han enviado " + clicks.Count + " series de toques con " + taps + " toques en total";
			}
			return "Players have sent " + clicks.Count + " sets of taps with " + taps + " taps in all";
		}

		// The catalogue: one sample a line, "id kind image mask" ("-" for no mask); # starts a note.
		static List<Sample> Catalogue() {
			if (catalogue == null) {
				catalogue = new List<Sample>();
				foreach (string line in File.ReadAllLines(Path.Combine(Folder, "catalogue.txt"))) {
					string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
					if (w.Length < 4 || w[0].StartsWith("#")) {
						continue;
					}
					catalogue.Add(new Sample { id = w[0], kind = w[1], image = w[2], mask = w[3] });
				}
			}
			return catalogue;
		}

		static string Url(string file) {
			if (file == "-") {
				return "";
			}
			return "file://" + Path.Combine(Folder, file);
		}

		static string Value(IDictionary<string, object> p, string key) {
			object v;
			if (p == null || !p.TryGetValue(key, out v) || v == null) {
				return null;
			}
			return Convert.ToString(v, CultureInfo.InvariantCulture);
		}

		static string Text(IDictionary<string, object> p) {
			if (p == null) {
				return "";
			}
			return string.Join(" ", p.Select(kv => kv.Key + "=" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
		}
	}
}
