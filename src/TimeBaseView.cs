/*
 * Fetches the time from timeServerURL and activates viewToOn once that time is later than
 * activeFrom, parsed with dateFormat; an empty activeFrom skips the request.
 */
using System;
using UnityEngine;
using UniRx;
using System.Text.RegularExpressions;
using System.Globalization;

public class TimeBaseView : MonoBehaviour 
{
	public string 		activeFrom = string.Empty;
	public string		dateFormat = "dd.MM.yyyy";
	public GameObject	viewToOn;
	public string		timeServerURL = "http://nist.time.gov/actualtime.cgi?lzbc=siqm9b";

	void Start () 
	{
		if (this.activeFrom.Length == 0) {
			return;
		}
		ObservableWWW.Get(this.timeServerURL)
			.Subscribe( result =>
				{
					var match = Regex.Match(result, @"(?<=\btime="")[^""]*");
					// The time attribute is divided by 1000 to give milliseconds after the Unix
					// epoch, so 2000000 gives 2000 ms. ToLocalTime treats the Unspecified epoch
					// DateTime as UTC.
					double milliseconds = Convert.ToInt64(match.Value) / 1000.0;
					DateTime dateTime = new DateTime (1970, 1, 1).AddMilliseconds (milliseconds).ToLocalTime ();
					DateTime to = DateTime.ParseExact( this.activeFrom, this.dateFormat, CultureInfo.InvariantCulture);
					if (dateTime > to && this.viewToOn != null) {
						this.viewToOn.SetActive(true);
					}
				},
				ex =>
				{
					Debug.LogException(ex);
				});
	}
}
