/*
 * Holds string constants for analytics: a KPI event name with its total-play-time parameter name,
 * and one event name for each play-time mark from 30 to 1000.
 */
using UnityEngine;

/// <summary>
/// OFlurry keys. 
/// </summary>
public class OFlurryKeys
{
	public const string EVENT_MSG_KPI = "KPI";
	public const string EVENT_PARAM_KPI_TIMESPENT = "TotalPlayTime";

	public const string EVENT_MSG_TOTAL_PLAY_TIME_30 = "TotalPlayTime30";
	public const string EVENT_MSG_TOTAL_PLAY_TIME_60 = "TotalPlayTime60";
	public const string EVENT_MSG_TOTAL_PLAY_TIME_120 = "TotalPlayTime120";
	public const string EVENT_MSG_TOTAL_PLAY_TIME_240 = "TotalPlayTime240";
	public const string EVENT_MSG_TOTAL_PLAY_TIME_500 = "TotalPlayTime500";
	public const string EVENT_MSG_TOTAL_PLAY_TIME_1000 = "TotalPlayTime1000";
}
