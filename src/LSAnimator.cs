/*
 * Plays one animation by advancing a time counter in thousandths of a frame and driving one
 * LSAnimationLayer per layer of the data. Start resets the counters and layers. Update derives the
 * frame index and updates the layers. At the last frame it restarts the layers for a loop or marks
 * the animation finished, and fires the end callback in both cases. OverrideData and Overwrite
 * copy the state of another animator.
 */
using DeepCopy;
using GameData;
using System;
using System.Collections.Generic;

namespace BattleLogic
{
	[Snapshot]
	public class LSAnimator : LSBase_Entity
	{
		bool finished = false;

		public Action<string> m_animEnd;
		public Action<int> m_ClearAnimSpeedFunc;
		public LSAnimationData m_AnimData;
		public List<LSAnimationLayer> lstLayer;
		public int currentAnimTime;
		public int currentAnimFrameIndex;
		int currentAnimLastFrameIndex;

		public string AnimName { get { return m_AnimData.AnimName; } }

		public bool Loop { get { return m_AnimData.loop; } }
		public bool Finished { get { return finished; } }

		public void OverrideData(LSAnimator data)
		{
			this.m_AnimData = data.m_AnimData;
			finished = data.finished;
			// Layers are copied by index, so this animator needs at least as many layers as data
			// has.
			for (int i = 0; i < data.lstLayer.Count; i++)
			{
				lstLayer[i].OverrideData(data.lstLayer[i]);
			}
			this.currentAnimTime = data.currentAnimTime;
			this.currentAnimFrameIndex = data.currentAnimFrameIndex;
			this.currentAnimLastFrameIndex = data.currentAnimLastFrameIndex;
		}

		public LSAnimator()
		{

		}
		/// <summary>
		/// Creates one layer per layer data, in the same order, and hands each the box-change
		/// callback.
		/// </summary>
		public LSAnimator(LSEntityWorld entityWorld, LSAnimationData animData, Action<LSAnimationLayer> onBoxChange = null)
			: base(entityWorld)
		{
			this.m_AnimData = animData;
			lstLayer = new List<LSAnimationLayer>(animData.lstLayerData.Count);
			foreach (var layerData in animData.lstLayerData)
			{
				var layer = new LSAnimationLayer(entityWorld, layerData);
				layer.BoxRefreshCallback(onBoxChange);
				lstLayer.Add(layer);
			}
		}

		public void Start()
		{
			currentAnimFrameIndex = 0;
			currentAnimLastFrameIndex = -1;
			currentAnimTime = 0;
			for (int i = 0; i < lstLayer.Count; i++)
			{
				lstLayer[i].Start();
			}
			finished = false;
		}

		public void Update(int speed)
		{
			// For example, a time of 4500 gives frame index 4.
			currentAnimFrameIndex = currentAnimTime / 1000;
			var cnt = lstLayer.Count;
			for (int i = 0; i < cnt; i++)
			{
                // Layers advance only while this optimization switch is on.
                if(OptimizationSwitch.cpu_caculate){
                    lstLayer[i].Update_Opt(currentAnimFrameIndex);
                }
			}

			if (currentAnimFrameIndex != currentAnimLastFrameIndex)
			{
				currentAnimLastFrameIndex = currentAnimFrameIndex;
			}

			// The animation ends once time reaches the last frame: with length 10000 this happens
			// at time 9000, frame 9. A non-looping end also calls the clear-speed callback with 1.
			if (currentAnimTime >= m_AnimData.length - 1000)
			{
				if (Loop)
				{
					for (int i = 0; i < lstLayer.Count; i++)
					{
						lstLayer[i].Start();
					}
				}
				else
				{
					finished = true;
					FireClearSpeed(1);
				}
				currentAnimTime = 0;

				FireAnimEnd(AnimName);

			}
			else
			{
				// Reduces to adding speed, so a speed of 1000 advances one frame per update.
				currentAnimTime += 1000 * speed / 1000;
			}
		}

		public void AnimtionEndCallback(Action<string> func)
		{
			m_animEnd = func;
		}

		public void FireAnimEnd(string animName)
		{
			if(m_animEnd != null)
			{
				m_animEnd(animName);
			}
		}

		public void ClearSpeedCallback(Action<int> func)
		{
			m_ClearAnimSpeedFunc = func;
		}

		public void FireClearSpeed(int modifyer)
		{
			if (m_ClearAnimSpeedFunc != null)
			{
				m_ClearAnimSpeedFunc(modifyer);
			}
		}

		
		public override void Overwrite(LSBase_Entity other)
		{		
            if (LSBase.HasOverwrite(this))
                return;

			if (other is LSAnimator) 
			{
				var oth = other as LSAnimator;
				this.m_AnimData = oth.m_AnimData;
				if (oth.lstLayer == null)
				{
					lstLayer = null;
				}
				else
				{
					if (lstLayer == null)
						lstLayer = new List<LSAnimationLayer>();
					BattleLogicExtension.Overwrite(lstLayer, oth.lstLayer);
				}
				this.currentAnimTime = oth.currentAnimTime;
				this.currentAnimFrameIndex = oth.currentAnimFrameIndex;
				this.currentAnimLastFrameIndex = oth.currentAnimLastFrameIndex;
				this.finished = oth.finished;
			}

			base.Overwrite(other);
            Overwrite_Custom(other);
		}
	}

}
