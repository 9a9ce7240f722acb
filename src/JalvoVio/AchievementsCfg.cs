/*
 * Pairs an RCAchievement value with its string id in a serializable struct.
 */
using System;

namespace JalvoVio {

  namespace Internal.RC {

    [Serializable]
    public struct AchievementsCfg {
      public RCAchievement achievementEnum;
      public String achievementId;
    }
  }
}
