using UnityEngine;

namespace talretec{
	/// <summary>
	/// Holds no logic.
	/// </summary>
	public class CharacterDisplay : Singleton<CharacterDisplay> {

		public CharacterDisplay()
		{}

		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
		
		}
	}
}
