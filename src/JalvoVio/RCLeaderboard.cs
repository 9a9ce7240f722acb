/*
 * Names two leaderboards, BEST and TOTAL, and pairs each one with a name string and an id string
 * in a serializable struct.
 */
using System;

namespace JalvoVio {

  public enum RCLeaderboard {
    BEST,
    TOTAL,
  }

  namespace Internal.RC {

    [Serializable] 
    public struct LeaderboardCfg {

      public RCLeaderboard leaderboardEnum;
      
      public String leaderboardName;
      
      public String leaderboardId;
    }
  }
}
