/*
 * Fans analytics out to several back ends. GameAnalyticsImpl keeps a list of GameAnalyticHandler
 * and forwards each screen and event to every one of them in turn. The two-argument LogEvent sends
 * an empty description and a value of 0.
 */
using System.Collections.Generic;

namespace SylaVio {
	public interface GameAnalytics {
		void AddHandler(GameAnalyticHandler handler);
		void LogEvent(string category, string action);
		void LogEvent(string category, string action, string description, long value);
		void LogScreen(string screenName);
	}

	public interface GameAnalyticHandler {
		void LogScreen(string screenName);
		void LogEvent(string category, string action, string desctiption, long value);
	}

	/// <summary>
	/// Passes every call to every handler, in the order they were added.
	/// </summary>
	public class GameAnalyticsImpl : GameAnalytics {
		/// <summary>
		/// Duplicates are kept, so a handler added twice gets every call twice. A handler that
		/// throws stops the calls to the handlers after it.
		/// </summary>
		List<GameAnalyticHandler> handlers = new List<GameAnalyticHandler>();

		public void AddHandler(GameAnalyticHandler handler)
		{
			handlers.Add(handler);
		}

		public void LogEvent(string category, string action)
		{
			LogEvent(category, action, string.Empty, 0);
		}

		public void LogEvent(string category, string action, string description, long value)
		{
			foreach (GameAnalyticHandler handler in handlers)
				handler.LogEvent(category, action, description, value);
		}

		public void LogScreen(string screenName)
		{
			foreach (GameAnalyticHandler handler in handlers)
				handler.LogScreen(screenName);
		}
	}
}
