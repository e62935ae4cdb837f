/*
 * Defines fixed integer identifiers for tracked game statistics, plus a small record type that
 * pairs such an identifier with a name and a description.
 */
using System.Collections.Generic;

/// <summary>
/// List of Steam Statistics
///  This is setup to enable if needing to add new stats after the initial release
/// </summary>
public class Stats
{
	/// <summary>
	/// The IDs are sparse, with 5, 6, 19 and 23 unassigned, so code must not treat them as a
	/// contiguous index range.
	/// </summary>
	public const int STAT_ALL_KILLS					= 0;//lifetime 
	public const int STAT_SCENARIOS_CLEARED			= 1;
	public const int STAT_SCENARIOS_FAILED			= 2;
	public const int STAT_ZOMBIE_KILLS				= 3;
	public const int STAT_BRUTE_KILLS				= 4;
	public const int STAT_TOTAL_FIRE				= 7;
	public const int STAT_TOTAL_FIRE_HIT			= 8;
	public const int STAT_TOTAL_FIRE_MISS			= 9;
	public const int STAT_HEAL_USED					= 10;
	public const int STAT_PUZZLE_USED				= 11;
	public const int STAT_TOTAL_DEATHS				= 12;
	public const int STAT_TUTORIAL_CLEAR			= 13;
	public const int STAT_OUTBREAK_CLEAR			= 14;
	public const int STAT_CHASMAL_CLEAR				= 15;
	public const int STAT_NORMAL_CLEARS				= 16;	
	public const int STAT_HARD_CLEARS				= 17;
	public const int STAT_BIOHAZARD_CLEARS			= 18;
	public const int STAT_MIASMA_CLEAR				= 20;
	public const int STAT_TOTAL_CRITICAL			= 21;
	public const int STAT_ENKINDLE_CLEAR			= 22;
	public const int STAT_MAX_WAVE					= 24;
	public const int STAT_XP_LYDIA					= 25;//lifetime/not displayed in credits
	public const int STAT_XP_KANE					= 26;
	public const int STAT_XP_IVY					= 27;
	public const int STAT_XP_HARRY					= 28;
	public const int STAT_NIGHTMARE_CLEARS			= 29;
	public const int STAT_XP_HANK					= 30;
	public const int STAT_XP_ELENA					= 31;
	public const int STAT_URBAN_CLEAR				= 32;
}

/// <summary>
/// Holds one statistic's numeric ID alongside its name and description, all filled by the
/// constructor.
/// </summary>
public class Stat_t
{
	/// <summary>
	/// Despite its name, this field stores the numeric id argument, not a string.
	/// </summary>
	public int m_intName;
	public string m_strName;
	public string m_strDescription;
	
	// -------------------------------------------------------------------
	public Stat_t( 
		int		id,
		string	name,
		string	desc)
	{
		m_intName = id;
		m_strName = name;
		m_strDescription = desc;
	}
}
