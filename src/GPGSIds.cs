/*
 * Holds the achievement identifier as a compile-time string constant.
 */
using UnityEngine;

public static class GPGSIds {
  public const string achievement_succession_of_victories = "ACHIEVEMENT_ID_PLACEHOLDER";
}
