/*
 * Numbers achievements explicitly from 0 to 35 and defines a serializable pair in which one
 * achievement triggers revealing another.
 */
using System;

namespace JalvoVio {

  /// <summary>
  /// Fixed values keep each number if members are reordered, but they differ from DunkType:
  /// WINDMILL is 10, while DunkType.Windmill is 0.
  /// </summary>
  public enum RCAchievement : int {
    THROW_FLIP = 0, 
    PREGNANT = 1,
    HELLO = 2,
    AIRWALK = 3,
    TENNIS = 4,
    STAR = 5,
    FEET = 6,
    GUITAR = 7,
    BOX = 8,
    HEAD = 9,
    WINDMILL = 10,
    OVERBALL = 11,
    BICYCLE = 12,
    CLOCK = 13,
    SUPERMAN = 14,
    SCISSORS = 15,
    ROBOT = 16,
    WHIRPOOL = 17,
    FACEPALM = 18,
    FRONT_FLIP_DOUBLE = 19,
    BACK_FLIP_DOUBLE = 20,
    BACK_HANDED = 21,
    FRONT_FLIP = 22,
    BACK_FLIP = 23,
    TOMAHAWK = 24,
    KICK = 25,
    HANDED = 26,
    TWINE = 27,
    UNDERLEG = 28,
    LEBRON = 29,
    ZOMBIE = 30,
    BEHIND_BACK = 31,
    WINDMILL_DOUBLE = 32,
    BACKFEET = 33,
    MEDIATION = 34, 
    TOUCHDOWN = 35
  }

  namespace Internal.RC {

    [Serializable]
    public struct AchivementReveal {
      public RCAchievement achivementTrigger;
      public RCAchievement achivementToReveal;
    }
  }
}
