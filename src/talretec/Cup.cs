using UnityEngine;

namespace talretec
{
	/// <summary>
	/// Reset and the trigger handler have no body, so touching a cup has no effect here.
	/// </summary>
	public class Cup : Singleton<Cup> {
		public Transform m_tSaucer;

		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
		
		}

		public void Reset(){
		}

		void OnTriggerEnter2D(Collider2D other) {
		}
	}

}
