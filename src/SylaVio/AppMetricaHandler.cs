using UnityEngine;
using System.Collections.Generic;

namespace SylaVio {
	/// <summary>
	/// Sends screens and events to AppMetrica under the names UnityGameAnalyticHandler uses.
	/// </summary>
	public class AppMetricaHandler : MonoBehaviour, GameAnalyticHandler {
		public void LogScreen(string screenName)
		{
			AppMetrica.Instance.ReportEvent("Screen: " + screenName);
		}

		public void LogEvent(string category, string action, string desctiption, long value)
		{
			AppMetrica.Instance.ReportEvent(action, new Dictionary<string, object> {
				{ "Category", category },
				{ "Desctiption", desctiption },
				{ "Value", value }
			});
		}
	}
}
