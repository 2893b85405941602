/*
 * Turns an entity's avatar white or back, doing nothing for null.
 */
using GFramework;

namespace BattleLogic
{
  public class LSEntityHelper {
    public static void MakeWhite(LSEntity entity, bool bWhite)
    {
      if (entity == null)
        return;

      entity.Avatar.MakeWhite(bWhite);
    }
  }
}
