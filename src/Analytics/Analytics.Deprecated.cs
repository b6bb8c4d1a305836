/*
 * Lists the result codes an analytics event recording can report.
 */
using UnityEngine;

namespace Analytics
{
	public enum EventRecordStatus
	{
		Failed = 0,
		Recorded = 1,
		UniqueCountExceeded = 2,
		ParamsCountExceeded = 3,
		LogCountExceeded = 4,
		LoggingDelayed = 5
	}
}
