/// <summary>
/// Holds five achievement identifier strings as compile-time constants, so callers refer to field
/// names instead of literals.
/// </summary>
public static class GPIDs
{
/// <summary>
/// Field order has no effect, since each constant is looked up by name.
/// </summary>
public const string achievement_achievement_5 = "ACHIEVEMENT_5_ID";
public const string achievement_achievement_1 = "ACHIEVEMENT_1_ID";
public const string achievement_achievement_2 = "ACHIEVEMENT_2_ID";
public const string achievement_achievement_3 = "ACHIEVEMENT_3_ID";
public const string achievement_achievement_4 = "ACHIEVEMENT_4_ID";
}
