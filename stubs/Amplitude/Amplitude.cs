// Stand-in for the Amplitude analytics SDK: keeps what it is sent, readable by a host; sends nothing. init starts a fresh session.
using System.Collections.Generic;

public class Amplitude
{
	static Amplitude _instance;
	public static Amplitude Instance { get { if(_instance == null) _instance = new Amplitude(); return _instance; } }

	public bool logging;
	public string ApiKey { get; private set; }
	public string UserId { get; private set; }
	public readonly List<KeyValuePair<string, Dictionary<string, object>>> Events = new List<KeyValuePair<string, Dictionary<string, object>>>();
	public readonly Dictionary<string, object> UserProperties = new Dictionary<string, object>();

	public void init(string apiKey, string userId)
	{
		ApiKey = apiKey;
		UserId = userId;
		Events.Clear();
		UserProperties.Clear();
	}

	public void logEvent(string eventName, IDictionary<string, object> eventProperties = null)
	{
		Events.Add(new KeyValuePair<string, Dictionary<string, object>>(eventName, eventProperties == null ? null : new Dictionary<string, object>(eventProperties)));
	}

	public void addUserProperty(string property, object value)
	{
		UserProperties[property] = value;
	}
}
