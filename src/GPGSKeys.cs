/*
 * Holds Google Play Games achievement identifiers as compile-time string constants, one per
 * achievement, to pass wherever an achievement id is expected. There are twenty. Memory, attention
 * and thinking each have four: a first step, a bronze level, a silver level and a gold level. The
 * other eight stand alone.
 */
using GooglePlayGames.BasicApi.Events;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Nearby;
using GooglePlayGames;
using GooglePlayGames.Native;

/// <summary>
/// Being const, each value is compiled into the code that uses it, so callers in other assemblies
/// keep an old value until they are rebuilt.
/// </summary>
public static class GPGSKeys
{
	/// <summary>
	/// Names put a double underscore between the skill area and its tier. The string value, not the
	/// constant's name, is what callers pass on.
	/// </summary>
	public const string achievement_memory__silver_level = "YOUR_ACHIEVEMENT_ID_MEMORY_SILVER_LEVEL";
	public const string achievement_steady_progress = "YOUR_ACHIEVEMENT_ID_STEADY_PROGRESS";
	public const string achievement_attention__silver_level = "YOUR_ACHIEVEMENT_ID_ATTENTION_SILVER_LEVEL";
	public const string achievement_thinking__silver_level = "YOUR_ACHIEVEMENT_ID_THINKING_SILVER_LEVEL";
	public const string achievement_memory__first_step = "YOUR_ACHIEVEMENT_ID_MEMORY_FIRST_STEP";
	public const string achievement_memory__bronze_level = "YOUR_ACHIEVEMENT_ID_MEMORY_BRONZE_LEVEL";
	public const string achievement_thinking__first_step = "YOUR_ACHIEVEMENT_ID_THINKING_FIRST_STEP";
	public const string achievement_golden_achievement = "YOUR_ACHIEVEMENT_ID_GOLDEN_ACHIEVEMENT";
	public const string achievement_winning_approach = "YOUR_ACHIEVEMENT_ID_WINNING_APPROACH";
	public const string achievement_good_progress_rate = "YOUR_ACHIEVEMENT_ID_GOOD_PROGRESS_RATE";
	public const string achievement_attention__gold_level = "YOUR_ACHIEVEMENT_ID_ATTENTION_GOLD_LEVEL";
	public const string achievement_welcome_back = "YOUR_ACHIEVEMENT_ID_WELCOME_BACK";
	public const string achievement_advanced_level = "YOUR_ACHIEVEMENT_ID_ADVANCED_LEVEL";
	public const string achievement_enviable_determination = "YOUR_ACHIEVEMENT_ID_ENVIABLE_DETERMINATION";
	public const string achievement_memory__gold_level = "YOUR_ACHIEVEMENT_ID_MEMORY_GOLD_LEVEL";
	public const string achievement_a_good_start = "YOUR_ACHIEVEMENT_ID_A_GOOD_START";
	public const string achievement_attention__bronze_level = "YOUR_ACHIEVEMENT_ID_ATTENTION_BRONZE_LEVEL";
	public const string achievement_thinking__bronze_level = "YOUR_ACHIEVEMENT_ID_THINKING_BRONZE_LEVEL";
	public const string achievement_thinking__gold_level = "YOUR_ACHIEVEMENT_ID_THINKING_GOLD_LEVEL";
	public const string achievement_attention__first_step = "YOUR_ACHIEVEMENT_ID_ATTENTION_FIRST_STEP";
}
