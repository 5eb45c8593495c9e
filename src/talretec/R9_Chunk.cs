/*
 * Holds one level piece: m_deg selects which m_tNext transform is its exit, SetScore writes a
 * number into its label, and Reset re-enables its score marker.
 */
using UnityEngine;

namespace talretec
{
	public class R9_Chunk : MonoBehaviour {
		public enum ChunkDeg {
			DEG_1,
			DEG_2,
			DEG_3,
			DEG_4,
			DEG_5,
			DEG_6,
			DEG_7
		}

		public ChunkDeg m_deg;
		public Transform[] m_tNext;
		public Transform m_tScore;
		public OLabel m_labelLevel;

		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
		
		}

		public void Reset(){
			m_tScore.gameObject.SetActive(true);
		}

		public void SetScore(int nMeters){
			m_labelLevel.UpdateLabel(nMeters);
		}

		public Vector2 GetNextPosition(){
			return m_tNext[(int)m_deg].position;
		}
	}

}
