// Replaces the Parse client, written from the scripts' calls only. Every cloud function call and
// every save is passed to the game server stand-in (GameServer.cs). While the device's internet
// is off the returned task is faulted, as a real call would be.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace Parse
{
	public static class ParseCloud
	{
		public static Task<T> CallFunctionAsync<T>(string name, IDictionary<string, object> parameters) {
			if (!Engine.Internet) {
				return Task.FromException<T>(new Exception("The Internet connection appears to be offline."));
			}
			try {
				return Task.FromResult((T)GameServer.Call(name, parameters));
			} catch (Exception e) {
				return Task.FromException<T>(e);
			}
		}
	}

	public class ParseObject
	{
		string className;
		Dictionary<string, object> fields = new Dictionary<string, object>();

		public ParseObject(string className) {
			this.className = className;
		}

		public object this[string key] {
			get { return fields[key]; }
			set { fields[key] = value; }
		}

		public T Get<T>(string key) {
			object v;
			return fields.TryGetValue(key, out v) ? (T)v : default(T);
		}

		public Task SaveAsync() {
			if (!Engine.Internet) {
				return Task.FromException(new Exception("The Internet connection appears to be offline."));
			}
			GameServer.Save(className, new Dictionary<string, object>(fields));
			return Task.CompletedTask;
		}
	}

	public class ParseInstallation : ParseObject
	{
		static ParseInstallation current;

		ParseInstallation() : base("_Installation") {
		}

		public static ParseInstallation CurrentInstallation {
			get {
				if (current == null) {
					current = new ParseInstallation();
				}
				return current;
			}
		}
	}
}
