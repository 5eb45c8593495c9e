using UnityEngine;

namespace talretec
{
	public class Background : MonoBehaviour {
		public Transform m_tNext;
		public Transform m_tSpawnPoint;

		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
		
		}


		public void Reset(){
			// A reused background is pooled, so its spawn point has to be reactivated on each
			// spawn.
			m_tSpawnPoint.gameObject.SetActive(true);
		}
	}

}
