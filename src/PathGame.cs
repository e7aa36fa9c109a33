/*
 * Holds shared constants: a resource folder prefix and two ad unit identifiers.
 */
using UnityEngine;

public class PathGame
{
    public static string PATH_RESOURCES_ERI = "Eri/";

    public const string ADSMOB_BANNER = "YOUR_ADMOB_BANNER_AD_UNIT_ID";

    public const string ADSMOB_FULLADS= "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";
}
