using UnityEngine;

namespace talretec
{
	/// <summary>
	/// Reset has no body, so calling it changes nothing.
	/// </summary>
	public class Stick : Singleton<Stick> {

		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
		
		}

		public void Reset(){
		}
	}

}
