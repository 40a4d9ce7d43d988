// Stand-in for the AppMetrica SDK: each reported event is printed as one tagged line.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public struct YandexAppMetricaConfig {}

public class AppMetrica {
	public static readonly AppMetrica Instance = new AppMetrica();

	public void ReportEvent(string message, IDictionary<string, object> parameters = null) {
		Debug.Log("[AppMetrica] " + message + (parameters == null ? "" : " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}"));
	}
}
