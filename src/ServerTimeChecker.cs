using System;
using UnityEngine;

namespace Declarations {

	/// <summary>
	/// The current time as seconds since 1970 UTC, read from the machine's clock.
	/// </summary>
	public class ServerTimeChecker : MonoBehaviour {

		public int CurrentTimeInSeconds {
			get { return (int)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds; }
		}
	}
}
