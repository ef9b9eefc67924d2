/*
 * String constants for one high-score leaderboard id and five achievement ids. They sit in one
 * static class so the rest of the code refers to each id by field name instead of repeating the
 * literal.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;

public static class GPGSIds
{
    public const string leaderboard_high_score = "YOUR_LEADERBOARD_HIGH_SCORE_ID";
    public const string achievement_advance = "YOUR_ACHIEVEMENT_ADVANCE_ID";
    public const string achievement_intermediate = "YOUR_ACHIEVEMENT_INTERMEDIATE_ID";
    public const string achievement_armature = "YOUR_ACHIEVEMENT_ARMATURE_ID";
    public const string achievement_rookie = "YOUR_ACHIEVEMENT_ROOKIE_ID";
    public const string achievement_professional = "YOUR_ACHIEVEMENT_PROFESSIONAL_ID";
}
