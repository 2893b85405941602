/*
 * Creates the scene's configured NPCs in the main entity world when Refresh is called, then lets
 * per-tick UpdateLockstep poll the visual world's NPC preloads and raise OnNpcsSpawnFinish once
 * every one reports loaded.
 */
using GameData;
using System.Collections.Generic;

namespace BattleLogic {
    class LSSceneNpcSpawner : LSBase {
        int sceneID;
        bool spawnFinish;

        public delegate void Delegate_OnNpcSpawnFinish();
        public Delegate_OnNpcSpawnFinish OnNpcsSpawnFinish;
        public LSSceneNpcSpawner(LSGame game, LSScene scene) : base(game) {
            sceneID = scene.SceneID;
            spawnFinish = false;
        }
        public void Refresh() {
            SpawnNpc();
        }

        void SpawnNpc() {
            SceneConfigData sceneConfigData = DataLayer.Instance.sceneConfigData;
            List<ObjInfo> npcInfo = sceneConfigData.GetStageNpcInfo(sceneID);
            for (int i = 0; i < npcInfo.Count; i++) {
                game.AddEntity(LSEntityFactory.CreateNpc(game.Main_EntityWorld, npcInfo[i], PredictCreateOption.Default));
            }
        }

        public void UpdateLockstep() {
            if (spawnFinish) return;
            // Once this is true it is never cleared, so the callback fires at most once for this
            // spawner.
            spawnFinish = CheckAllNpcLoadFinish();
            if (spawnFinish) {
                OnNpcsSpawnFinish?.Invoke();
            }
        }

        public bool CheckAllNpcLoadFinish() {
            List<LSEntity> npcs = game.Visual_EntityWorld.EntityCollection.Npcs;
            // A missing NPC list, like an empty one, counts as fully loaded, so the finish event
            // can fire before any NPC appears in the visual world.
            if (npcs == null) return true;
            for (int i = 0; i < npcs.Count; i++) {
                if(npcs[i].Preload.PreLoadOK() == false) return false;
            }
            return true;
        }
    }
}
