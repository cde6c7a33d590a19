/*
 * Collects default remote-config values into a dictionary, storing every value as a string. These
 * cover the active level list, speeds, ad timing, UI delays, feature toggles and colour themes.
 * Numbers, booleans and lists are all text, so each needs parsing, for example with TrimSplit,
 * ToInt or ToColor. Dictionary.Add throws on a repeated key, so every key must be unique.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FirebaseManager
{
    private static void SetDefaults()
    {
        var defaults = new Dictionary<string, object>();

        // One comma-separated string of level numbers, not in numeric order; TrimSplit and ToInt
        // turn it into an int array.
        defaults.Add("active_levels",
            "700,701,702,705,703,704,706,708,707,709,712,710,715,716,717,711,718,719,720,713,721,722,723,714,726,727,729,724,725,728,730,731,732,733,734,735,737,736,738,739,740"); 
        defaults.Add("speed", "100,150,160,170,180");
        
        defaults.Add("initial_noad", "0");
        defaults.Add("app_version", "1.1.0");
        defaults.Add("modify_version", "1.1.0");
        
        // "01" matches the suffix of the theme_set_01 key.
        defaults.Add("chosen_theme_set", "01");
        defaults.Add("interstitial_cooldown", "30");
        defaults.Add("ad_interval_change", "0");
        defaults.Add("touch_sensitivity", "100");
        
        // Booleans are stored as the strings "true" and "false".
        defaults.Add("success_rate_info_shown", "false");
        defaults.Add("end_game_shown", "false");
        defaults.Add("no_thanks_delay", "2");

        defaults.Add("submit_level_data", "false");
        defaults.Add("laser_can_destroy", "false");
        
        defaults.Add("laser_active", "true");
        defaults.Add("laser_type", "1");
        
        defaults.Add("wall_active", "true");
        defaults.Add("hole_active", "true");
        defaults.Add("player_out_of_platform", "false");
        defaults.Add("background_stars_active", "false");
        
        // Each theme holds four '#'-prefixed hex colours, separated by commas and readable through
        // TrimSplit and then ToColor; theme_00 and theme_12 are identical.
        defaults.Add("theme_00", "#FFFFFF,#E6D20C,#232323,#522288");
        defaults.Add("theme_01", "#FFFFFF,#FFCE00,#92F0FF,#527FFF");
        defaults.Add("theme_02", "#FFFFFF,#EFE922,#380589,#DA0037");
        defaults.Add("theme_03", "#FFFFFF,#15D328,#FF00E1,#232323");
        defaults.Add("theme_04", "#FFFFFF,#FF65DF,#BBE333,#35393C");
        defaults.Add("theme_05", "#FFFFFF,#2618F2,#F49000,#FFD833");
        defaults.Add("theme_06", "#FFFFFF,#EFE922,#1F47CC,#150366");
        defaults.Add("theme_07", "#FFFFFF,#D80055,#4F0058,#EACFED");
        defaults.Add("theme_08", "#FFFFFF,#5920F6,#DC335E,#232323");
        defaults.Add("theme_09", "#FFFFFF,#D52300,#522288,#232323");
        defaults.Add("theme_10", "#FFFFFF,#EEE10C,#BB1CAB,#313131");
        defaults.Add("theme_11", "#FFFFFF,#F3342C,#FA6921,#232323");
        defaults.Add("theme_12", "#FFFFFF,#E6D20C,#232323,#522288");
        defaults.Add("theme_13", "#FFFFFF,#FF7300,#1F47CC,#3DB0FF");
        defaults.Add("theme_14", "#FFFFFF,#E50607,#2A2D34,#FFE533");
        defaults.Add("theme_15", "#FFFFFF,#C70027,#9DD9D2,#FEEECD");
        defaults.Add("theme_16", "#FFFFFF,#E51500,#3ED2FF,#232323");
        defaults.Add("theme_17", "#FFFFFF,#F9D500,#1C1C1C,#ED4B0C");
        defaults.Add("theme_18", "#FFFFFF,#232323,#FFE533,#E50607");
        
        // Lists the two-digit suffixes of the theme_ keys, so "05" refers to theme_05; the zero
        // padding must match the key names.
        defaults.Add("theme_set_01","01,02,03,04,05,06,07,08,09,10,11,12,13,14,15,16,17,18");
    }
}
