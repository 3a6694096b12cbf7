// A plain stand-in for the Firebase app library, written from the scripts' calls only: the
// dependency check always finds everything available and says so.
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
	public enum DependencyStatus { Available, UnavailableOther }

	public class FirebaseApp
	{
		static FirebaseApp defaultInstance;

		public static FirebaseApp DefaultInstance {
			get {
				if (defaultInstance == null) {
					defaultInstance = new FirebaseApp();
				}
				return defaultInstance;
			}
		}

		public static Task<DependencyStatus> CheckAndFixDependenciesAsync() {
			Engine.Say("Firebase: dependencies " + DependencyStatus.Available);
			return Task.FromResult(DependencyStatus.Available);
		}
	}
}
