/*
 * One entry of the in-game log: a short text for the list and a long text for its details.
 */
using System;

[Serializable]
public class DORVEZALogObject
{
	public string shortLog;
	public string longLog;

	public DORVEZALogObject(string shortLog, string longLog)
	{
		this.shortLog = shortLog;
		this.longLog = longLog;
	}
}
