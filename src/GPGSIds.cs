/// <summary>
/// Holds one string constant per achievement plus one leaderboard constant, for callers to pass as
/// identifiers. Because each is const, its value is copied into calling code at compile time, so
/// changing a value here takes effect only once those callers are rebuilt. The class is static, so
/// it has no instances and serves only as a namespace for these keys.
/// </summary>
public static class GPGSIds
{
    /// <summary>
    /// Every field is a public const string, so each can serve as a switch case label or an
    /// attribute argument; most values are the field name upper-cased with an _ID suffix.
    /// </summary>
    public const string achievement_out_of_stock = "ACHIEVEMENT_OUT_OF_STOCK_ID";
    public const string achievement_combat_veteran = "ACHIEVEMENT_COMBAT_VETERAN_ID";
    public const string achievement_fully_charged = "ACHIEVEMENT_FULLY_CHARGED_ID";
    public const string achievement_combat_unit = "ACHIEVEMENT_COMBAT_UNIT_ID";
    public const string achievement_insta_killer = "ACHIEVEMENT_INSTA_KILLER_ID";
    public const string achievement_powering_up = "ACHIEVEMENT_POWERING_UP_ID";
    public const string achievement_powerful_participant = "ACHIEVEMENT_POWERFUL_PARTICIPANT_ID";
    public const string achievement_the_art_of_war = "ACHIEVEMENT_THE_ART_OF_WAR_ID";
    public const string achievement_hack_master = "ACHIEVEMENT_HACK_MASTER_ID";
    public const string achievement_total_annihalation = "ACHIEVEMENT_TOTAL_ANNIHALATION_ID";
    public const string achievement_wasnt_even_close = "ACHIEVEMENT_WASNT_EVEN_CLOSE_ID";
    public const string achievement_iron_man = "ACHIEVEMENT_IRON_MAN_ID";
    public const string achievement_one_bots_trash = "ACHIEVEMENT_ONE_BOTS_TRASH_ID";
    public const string achievement_upgraded = "ACHIEVEMENT_UPGRADED_ID";
    public const string achievement_test_your_metal = "ACHIEVEMENT_TEST_YOUR_METAL_ID";
    public const string achievement_buffed = "ACHIEVEMENT_BUFFED_ID";
    public const string achievement_health_kick = "ACHIEVEMENT_HEALTH_KICK_ID";
    public const string achievement_hoist_with_their_own_petard = "ACHIEVEMENT_HOIST_WITH_THEIR_OWN_PETARD_ID";
    public const string achievement_whos_next = "ACHIEVEMENT_WHOS_NEXT_ID";
    public const string achievement_premium_bot = "ACHIEVEMENT_PREMIUM_BOT_ID";
    public const string achievement_you_activated_my_trap_card = "ACHIEVEMENT_YOU_ACTIVATED_MY_TRAP_CARD_ID";
    public const string achievement_decorated = "ACHIEVEMENT_DECORATED_ID";
    public const string achievement_fresh_air = "ACHIEVEMENT_FRESH_AIR_ID";
    public const string achievement_every_penny = "ACHIEVEMENT_EVERY_PENNY_ID";
    public const string achievement_sneaky = "ACHIEVEMENT_SNEAKY_ID";
    public const string achievement_time_saver = "ACHIEVEMENT_TIME_SAVER_ID";
    public const string achievement_mega_bling = "ACHIEVEMENT_MEGA_BLING_ID";
    public const string achievement_scrap_stockpiler = "ACHIEVEMENT_SCRAP_STOCKPILER_ID";
    public const string achievement_sponsored_by_combat_catalyst = "ACHIEVEMENT_SPONSORED_BY_COMBAT_CATALYST_ID";
    public const string achievement_now_you_see_me = "ACHIEVEMENT_NOW_YOU_SEE_ME_ID";
    public const string achievement_getting_going = "ACHIEVEMENT_GETTING_GOING_ID";
    public const string achievement_calm_mind = "ACHIEVEMENT_CALM_MIND_ID";
    public const string achievement_not_bad_bot = "ACHIEVEMENT_NOT_BAD_BOT_ID";
    public const string achievement_glitch_master = "ACHIEVEMENT_GLITCH_MASTER_ID";
    public const string achievement_fully_loaded = "ACHIEVEMENT_FULLY_LOADED_ID";
    public const string achievement_combo_master = "ACHIEVEMENT_COMBO_MASTER_ID";
    public const string achievement_black_belt = "ACHIEVEMENT_BLACK_BELT_ID";
    public const string achievement_right_back_at_you = "ACHIEVEMENT_RIGHT_BACK_AT_YOU_ID";
    public const string achievement_not_even_a_scratch = "ACHIEVEMENT_NOT_EVEN_A_SCRATCH_ID";
    public const string achievement_big_bucks = "ACHIEVEMENT_BIG_BUCKS_ID";
    public const string achievement_insane_master = "ACHIEVEMENT_INSANE_MASTER_ID";
    public const string achievement_seen_a_punch_or_two = "ACHIEVEMENT_SEEN_A_PUNCH_OR_TWO_ID";
    public const string achievement_gains = "ACHIEVEMENT_GAINS_ID";
    public const string achievement_star_spangled = "ACHIEVEMENT_STAR_SPANGLED_ID";
    public const string achievement_worth_it = "ACHIEVEMENT_WORTH_IT_ID";
    public const string achievement_shiny_bot = "ACHIEVEMENT_SHINY_BOT_ID";
    public const string achievement_lock_master = "ACHIEVEMENT_LOCK_MASTER_ID";
    public const string achievement_full_capacity = "ACHIEVEMENT_FULL_CAPACITY_ID";
    public const string achievement_superbot = "ACHIEVEMENT_SUPERBOT_ID";
    public const string achievement_electrifying = "ACHIEVEMENT_ELECTRIFYING_ID";
    /// <summary>
    /// The one leaderboard key in the class; it sits between achievement keys, so the order of
    /// fields here carries no grouping.
    /// </summary>
    public const string leaderboard_rank_stars = "LEADERBOARD_RANK_STARS_ID";
    public const string achievement_out_of_the_frying_pan = "ACHIEVEMENT_OUT_OF_THE_FRYING_PAN_ID";
    public const string achievement_fast_action = "ACHIEVEMENT_FAST_ACTION_ID";
    public const string achievement_pocket_money = "ACHIEVEMENT_POCKET_MONEY_ID";
    public const string achievement_lucky_breeze = "ACHIEVEMENT_LUCKY_BREEZE_ID";
    public const string achievement_cloud_and_clear = "ACHIEVEMENT_CLOUD_AND_CLEAR_ID";
    public const string achievement_full_house = "ACHIEVEMENT_FULL_HOUSE_ID";
    public const string achievement_the_turn_around = "ACHIEVEMENT_THE_TURN_AROUND_ID";
    public const string achievement_swap_master = "ACHIEVEMENT_SWAP_MASTER_ID";
    public const string achievement_advanced_tactics = "ACHIEVEMENT_ADVANCED_TACTICS_ID";
    public const string achievement_true_tactician = "ACHIEVEMENT_TRUE_TACTICIAN_ID";
    public const string achievement_beginners_luck = "ACHIEVEMENT_BEGINNERS_LUCK_ID";
    public const string achievement_medals_of_honor = "ACHIEVEMENT_MEDALS_OF_HONOR_ID";
    public const string achievement_peacenik = "ACHIEVEMENT_PEACENIK_ID";
    public const string achievement_budget_bot = "ACHIEVEMENT_BUDGET_BOT_ID";
    public const string achievement_impenetrable_mind = "ACHIEVEMENT_IMPENETRABLE_MIND_ID";
    public const string achievement_over_here = "ACHIEVEMENT_OVER_HERE_ID";
    public const string achievement_didnt_break_a_sweat = "ACHIEVEMENT_DIDNT_BREAK_A_SWEAT_ID";
    public const string achievement_trainee = "ACHIEVEMENT_TRAINEE_ID";
    public const string achievement_harmonious = "ACHIEVEMENT_HARMONIOUS_ID";
    public const string achievement_esteemed_combatant = "ACHIEVEMENT_ESTEEMED_COMBATANT_ID";
    public const string achievement_armed_to_the_teeth = "ACHIEVEMENT_ARMED_TO_THE_TEETH_ID";
    public const string achievement_close_shave = "ACHIEVEMENT_CLOSE_SHAVE_ID";
    public const string achievement_experienced_fighter = "ACHIEVEMENT_EXPERIENCED_FIGHTER_ID";
    public const string achievement_wind_up = "ACHIEVEMENT_WIND_UP_ID"; 
    public const string achievement_revengeance = "ACHIEVEMENT_REVENGEANCE_ID";
    public const string achievement_quick_battle_master = "ACHIEVEMENT_REVENGEANCE_ID";
}
