/*
 * Names the map hazards as string constants. HazardList holds all nine and is what MapProperties
 * iterates to seed its flags, so an id missing from the list makes HasHazard throw.
 */
using System.Collections.Generic;

public static class HazardId {
    public const string Fog = "Fog";
    public const string Ring = "Ring";
    public const string Cloud = "Cloud";
    public const string Night = "Night";
    public const string Storm = "Storm";
    public const string Guards = "Guards";
    public const string Current = "Current";
    public const string Earthquake = "Earthquake";
    public const string Meteor = "Meteor";

    public static List<string> HazardList = new List<string> {
        Ring,
        Fog,
        Cloud,
        Night,
        Storm,
        Guards,
		Current,
		Earthquake,
		Meteor
    };
}
