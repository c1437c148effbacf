// Stand-in for the Google Analytics plugin: each hit is a log line.
using UnityEngine;

public class EventHitBuilder
{
	string category, action;

	public EventHitBuilder SetEventCategory(string eventCategory)
	{
		category = eventCategory;
		return this;
	}

	public EventHitBuilder SetEventAction(string eventAction)
	{
		action = eventAction;
		return this;
	}

	public override string ToString()
	{
		return category + " / " + action;
	}
}

public class GoogleAnalyticsV4 : MonoBehaviour
{
	public void LogScreen(string title)
	{
		Host.Log("analytics screen: " + title);
	}

	/// <summary>
	/// This only logs a line; the real plugin sends the hit.
	/// </summary>
	public void LogEvent(EventHitBuilder builder)
	{
		Host.Log("analytics event: " + builder);
	}
}
