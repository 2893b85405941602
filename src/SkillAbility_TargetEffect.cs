using GameData;
using libLockstep;
using DeepCopy;
using GFramework;
namespace BattleLogic
{
}
