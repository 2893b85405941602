/*
 * Ticks every skill in LSSkillList: each Update call walks the list by index and calls Update on
 * each entry in order.
 */
using System.Collections.Generic;
using GameData;
using GFramework;
using libLockstep;

namespace BattleLogic
{
    ///实体逻辑系统管理类
    public class LSEntitySystemManager : LSBase
    {
        private List<LSSkill> LSSkillList;  //技能系统
        
        public void Update()
        {
            for (int i = 0; i < LSSkillList.Count; i++)
            {
                LSSkillList[i].Update();
            }
            
        }
    }
}
