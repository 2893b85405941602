/*
 * Swaps the parent entity into another template for a while and then restores its own hero
 * template. DoEffect picks a template (given, or drawn at random from the configured animal
 * template IDs), starts a preload, switches behaviour and disables skills. The visual swap waits
 * until OnPreLoadOK reports that same template, and RemoveEffect undoes all of it. Three ID lists
 * hold the draw state: the full configured set, the IDs still waiting to be drawn, and the IDs
 * currently in use. Overwrite copies this state from another instance for snapshots.
 */
using GameData;
using UnityEngine;
using System;
using System.Collections.Generic;
using libLockstep;
using GFramework;
using BattleLogic;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSTaiqingdanjingComp : LSLogicComponent
    {
        /// <summary>
        /// Cached copy of Parent, set in Init and InitOnGetFromPool and set to null on recycle and
        /// Destroy; every effect method reaches the entity through it.
        /// </summary>
        protected LSEntity entity = null;
        /// <summary>
        /// True from the moment DoEffect requests a preload until the matching OnPreLoadOK applies
        /// the visual swap.
        /// </summary>
        private bool m_bLoadEntity = false;
        /// <summary>
        /// Template the entity is currently turned into, or being turned into; 0 means none, and
        /// RemoveEffect sets it back to 0.
        /// </summary>
        private int m_nTplID = 0;
        /// <summary>
        /// The entity's own template, which RemoveEffect passes to the visual and behaviour resume
        /// calls.
        /// </summary>
        private int m_nTplHeroID = 0;
        private bool isShapeShifting = false; 
        private List<AbstractVisual.LSPreload> m_listPreLoad = null;

        public bool IsShapeShifting { get { return isShapeShifting; } }
        /// <summary>
        /// Full configured ID set, never changed after Init; FindTaiQingDanJingRandom falls back to
        /// it when the waiting list yields nothing.
        /// </summary>
        private List<int> m_listTaiQingDanJingData;
        /// <summary>
        /// IDs that can still be drawn without repeating one already in use; it starts as a copy of
        /// the full set.
        /// </summary>
        private List<int> m_listWaitingData;
        /// <summary>
        /// IDs drawn from the waiting list and not yet returned by TaiQingDanJingEnd.
        /// </summary>
        private List<int> m_listActiveData;
       
        public override void Init(LSGame game, object obj)  
        {
            base.Init(game, obj);
            m_nTplHeroID = Parent.TemplateID;
            {
                m_listTaiQingDanJingData = new List<int>();
                // The two lists each get their own copy of the config IDs, so drawing from the
                // waiting list never changes the full set.
                m_listTaiQingDanJingData.AddRange(GameData.DataLayer.Instance.gameConfigData.m_listAnimalTplID);
            }
            {
                m_listWaitingData = new List<int>();
                m_listWaitingData.AddRange(GameData.DataLayer.Instance.gameConfigData.m_listAnimalTplID);
            }
            {
                m_listActiveData = new List<int>();
            }
            entity = Parent;
            m_listPreLoad = new List<AbstractVisual.LSPreload>();
        }

        /// <summary>
        /// Only the entity link and hero template are rebound here; the three ID lists keep the
        /// contents they had before pooling.
        /// </summary>
        public override void InitOnGetFromPool(object param)
        {
            entity = Parent;
            m_nTplHeroID = Parent.TemplateID;
        }

        public override void ResetOnRecycleByPool()
        {
            m_nTplHeroID = 0;
            m_bLoadEntity = false;
            m_nTplID = 0;
            isShapeShifting = false;
            // Passing false skips restoring the entity but still returns the drawn ID and unloads
            // preloads, before entity is set to null.
            RemoveEffect(false);
            entity = null;
        }
        public override void Update()
        {
           
        }

        public override void LateUpdate()
        {

        }

        public override void Destroy()
        {
            RemoveEffect(false);
            entity = null;
        }

        public void OnPreLoadOK(int nTemplateID)
        {
            SetDoEventReturnFlag(false);
            // Rejects a late callback for an earlier template: RemoveEffect resets m_nTplID to 0,
            // and a later DoEffect changes it, so an older ID no longer matches.
            if (m_bLoadEntity && nTemplateID == m_nTplID)
            {
                m_bLoadEntity = false;
                isShapeShifting = true;
                entity.Visual.ShapeShifting(nTemplateID);
            }
        }

        public void OnTaiQingDanQingStartEff(SAttrContext context)
        {
        }

        public void OnTaiQingDanQingEndEff()
        {
            RemoveEffect();
        }
        public void DoEffect(int templateId)
        {
            if (entity.GhostingComp != null)
                entity.GhostingComp.OnGhostPause(true);

            // Zero means "pick one". If no ID can be found, the result is 0 and the block below is
            // skipped, which leaves ghosting paused.
            m_nTplID = templateId == 0 ? FindTaiQingDanJingRandom() : templateId;

            if (m_nTplID > 0)
            {
                m_bLoadEntity = true;
                AbstractVisual.LSPreload preload = new AbstractVisual.LSPreload();
                preload.Parent = entity;
                preload.PreLoadByOther(m_nTplID, this.OnPreLoadOK);
                m_listPreLoad.Add(preload);
                // Behaviour switches and skills are disabled right away, while the visual switch
                // waits for OnPreLoadOK.
                entity.Behavior.ShapeShifting(m_nTplID);
                entity.LsSkill.Enable = false;
            }
        }

        public void RemoveEffect(bool resumeEntity = true)
        {
            if (resumeEntity)
            {
                if (entity.GhostingComp != null)
                    entity.GhostingComp.OnGhostPause(false);

                // Both the visual and the behaviour go back to the hero template captured at init,
                // whatever template was active.
                entity.Visual.ResumeShapeShifting(m_nTplHeroID);
                entity.Behavior.ResumeShapeShifting(m_nTplHeroID);
                entity.LsSkill.Enable = true;
                isShapeShifting = false;
            }

            // Runs whether or not the entity is restored, so the drawn ID goes back to the waiting
            // list before m_nTplID is cleared below.
            TaiQingDanJingEnd(m_nTplID);
            for (int i = 0; i < m_listPreLoad.Count; ++i)
            {
                m_listPreLoad[i].UnLoadAsset();
            }
            m_listPreLoad.Clear();
            m_nTplID = 0;
        }

        /// <summary>
        /// Draws without repeats while the waiting list lasts. For example, with waiting [a,b,c]
        /// and a random index of 1, it returns b, leaving waiting [a,c] and active [b].
        /// </summary>
        public int FindTaiQingDanJingRandom()
        {
            int nTaiQingDanJingID = 0;
            int numWaitingData = m_listWaitingData.Count;
            if (numWaitingData > 0)
            {
                int index = Parent.EntityWorld.GameRandom.Range(0, numWaitingData);
                if (index < numWaitingData)
                    nTaiQingDanJingID = m_listWaitingData[index];
                m_listWaitingData.Remove(nTaiQingDanJingID);
                m_listActiveData.Add(nTaiQingDanJingID);
            }

            // Once the waiting list is empty, it picks from the full set; that pick is not added
            // to the active list.
            if (nTaiQingDanJingID == 0)
            {
                numWaitingData = m_listTaiQingDanJingData.Count;
                if (numWaitingData > 0)
                {
                    int index = Parent.EntityWorld.GameRandom.Range(0, numWaitingData);
                    if (index < numWaitingData)
                        nTaiQingDanJingID = m_listTaiQingDanJingData[index];
                }
            }

            return nTaiQingDanJingID;
        }

        /// <summary>
        /// Only IDs found in the active list are moved back to waiting, and only then is the buff
        /// view hidden; the contains check keeps duplicates out of the waiting list.
        /// </summary>
        public void TaiQingDanJingEnd(int nTplID)
        {
            if (m_listActiveData.Contains(nTplID))
            {
                m_listActiveData.Remove(nTplID);
                if (!m_listWaitingData.Contains(nTplID))
                {
                    m_listWaitingData.Add(nTplID);
                }

                Parent.HudComp.HideBuffView("");
            }
        }
        public override void Overwrite(LSComponent other)
        {
            // Skips any instance already overwritten in this pass. The lists are kept as local
            // instances whose contents are brought in line with the source, and null is copied as
            // null.
            if (this.HasOverwrite()) return;

            if (other is LSTaiqingdanjingComp)
            {
                LSTaiqingdanjingComp com = (LSTaiqingdanjingComp)other;

                entity = SnapshotHelper.Overwrite_LSEntity(entity, com.entity);
                m_bLoadEntity = com.m_bLoadEntity;
                m_nTplID = com.m_nTplID;
                m_nTplHeroID = com.m_nTplHeroID;
                if (com.m_listTaiQingDanJingData == null)
                {
                    m_listTaiQingDanJingData = null;
                }
                else
                {
                    if (m_listTaiQingDanJingData == null) m_listTaiQingDanJingData = new List<int>();
                    m_listTaiQingDanJingData.Overwrite(com.m_listTaiQingDanJingData);
                }
                if (com.m_listWaitingData == null)
                {
                    m_listWaitingData = null;
                }
                else
                {
                    if (m_listWaitingData == null) m_listWaitingData = new List<int>();
                    m_listWaitingData.Overwrite(com.m_listWaitingData);
                }
                if (com.m_listActiveData == null)
                {
                    m_listActiveData = null;
                }
                else
                {
                    if (m_listActiveData == null) m_listActiveData = new List<int>();
                    m_listActiveData.Overwrite(com.m_listActiveData);
                }
                isShapeShifting = com.isShapeShifting;
            }

            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
