/*
 * Lays copies of the layer 1 background end to end, placing each at the previous copy's m_tNext
 * point. After Reset clears the references, the next copy goes to a fixed start position. Only
 * LAYER_1 has a case, so other layers spawn nothing.
 */
using UnityEngine;

namespace talretec
{
	public class BackgroundManager : Singleton<BackgroundManager> {

		public enum EnumBGLayer {
			LAYER_1		= 0,
			LAYER_2,
			LAYER_3,
			LAYER_4
		}

		public Transform m_tSpawnPoint;
		Background m_lastSpawnedbgLayer1 = null;
		Background m_lastSpawnedbgLayer2 = null;
		Background m_lastSpawnedbgLayer3 = null;
		Background m_lastSpawnedbgLayer4 = null;

		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {

		}

		public void Reset(){
			m_lastSpawnedbgLayer1 = m_lastSpawnedbgLayer2 = m_lastSpawnedbgLayer3 = m_lastSpawnedbgLayer4 = null;
		}

		public void Spawn(EnumBGLayer layer){
			switch(layer){
				case EnumBGLayer.LAYER_1:
					if (m_lastSpawnedbgLayer1 == null) {
						m_lastSpawnedbgLayer1 = Singleton<OObjectMgr>.Instance.Spawn3D("R9/BGLayer1", new Vector3(-8f, 7.18f, 32f)).GetComponent<Background>();
					}else{
						m_lastSpawnedbgLayer1 = Singleton<OObjectMgr>.Instance.Spawn3D("R9/BGLayer1", m_lastSpawnedbgLayer1.m_tNext.position).GetComponent<Background>();
					}

					// Re-enables the piece's m_tSpawnPoint object on every spawn, the first one
					// included.
					m_lastSpawnedbgLayer1.Reset();
					break;
			}

		}

	}

}
