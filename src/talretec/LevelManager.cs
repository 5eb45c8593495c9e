/*
 * Builds the level as a chain of pooled chunk prefabs and keeps the current and best distance
 * scores on screen. Start registers the background and chunk prefabs with the pool and then calls
 * Reset. Each Spawn call picks a difficulty range from m_diffLevels by spawn count, and the range
 * widens once the stored best reaches 10. SpawnDiff joins the chosen chunk to the previous chunk's
 * exit point. SetScore saves a new best to the datastore whenever the current score exceeds it.
 */
using UnityEngine;

namespace talretec
{
	public class LevelManager : Singleton<LevelManager> {

		public enum EditorDifficulties{
			DIFF_DOWN_SET_1,
			DIFF_UP_SET_1,
			DIFF_FLAT_SET_1
		}

		public enum ChunkDifficulties {
			DIFF_START,
			DIFF_DOWN_1,
			DIFF_DOWN_2,
			DIFF_DOWN_3,
			DIFF_UP_1,
			DIFF_UP_2,
			DIFF_UP_3,
			DIFF_FLAT_1,
			DIFF_FLAT_2,
			DIFF_FLAT_3,
			DIFF_COUNT
		}

		public string m_sFolderName = "R9/";
		public float m_nGameScore = 0;
		public GameObject m_goScore;
		public OLabel m_labelScore;
		public OLabel m_labelHighscore;
		public OLabel m_labelSpeed;

		public OLabel m_gameoverLabelScore;
		public OLabel m_gameoverLabelHighScore;

		public Background m_bgLastSpawned;
		public R9_Chunk m_chunkLastSpawned;
		public int m_nSpawnCount = 0;
		public int m_nPrevDirection = 0;
		public int m_nSpawnIndex = 0;
		public int m_nLevel = 0;

		/// <summary>
		/// Chunk prefabs in ChunkDifficulties order. SpawnDiff indexes this array with enum values
		/// up to DIFF_FLAT_3, so it needs at least ten entries, and entry 0 is always the first
		/// chunk.
		/// </summary>
		public GameObject[] m_goChunks;
		/// <summary>
		/// Entry n chooses the difficulty set for the spawn made when m_nSpawnCount is n; past the
		/// end, Spawn uses the whole DIFF_DOWN_1 to DIFF_FLAT_3 range.
		/// </summary>
		public EditorDifficulties[] m_diffLevels;

		// Use this for initialization
		void Start () {
			Singleton<OObjectMgr>.Instance.AddNewObject("R9/BGLayer1", 5, "rootBackground");

			//add all the chunks
			for(int i = 0; i < m_goChunks.Length; i++){
				// The pool key is folder plus prefab name, the same string SpawnDiff later passes
				// to Spawn2D.
				Singleton<OObjectMgr>.Instance.AddNewObject(m_sFolderName + m_goChunks[i].name, 5, "rootSpawn");
			}

			Reset();
		}
		
		// Update is called once per frame
		void Update () {
		
		}

		public void Reset(){
			m_chunkLastSpawned 	= null;
			m_nSpawnCount 		= 0;
			m_nPrevDirection	= 0;
			m_nLevel 			= 0;
			m_nSpawnIndex 		= 1;


			Singleton<OObjectMgr>.Instance.ResetAll();
			ResetScore();
			Singleton<BackgroundManager>.Instance.Reset();
		}

		public void IncreaseScore(ulong amt){
			m_nGameScore += amt;
			SetScore();
		}

		void ResetScore(){
            var score = Singleton<OGDatastore>.Instance.gameDb.ROUND9_GAME_BEST_SCORE;
			m_labelHighscore.UpdateLabel("Best: " + score.ToString("F1") + "m");
            m_gameoverLabelHighScore.UpdateLabel("Best: " + score.ToString("F1"));

			// The assignment zeros the score inside the expression, so 0 + ".0m" gives "0.0m".
			m_labelScore.UpdateLabel((m_nGameScore = 0f) + ".0m");
			m_gameoverLabelScore.UpdateLabel(m_nGameScore = 0f);
		}

		public void SetScore(){
			var prevHighScore = Singleton<OGDatastore>.Instance.gameDb.ROUND9_GAME_BEST_SCORE;
			var curScore = m_nGameScore;
			if (prevHighScore < curScore) {
				Singleton<OGDatastore>.Instance.gameDb.ROUND9_GAME_BEST_SCORE = curScore;
				prevHighScore = curScore;
			}

			m_labelHighscore.UpdateLabel(prevHighScore.ToString("F1"));
            m_gameoverLabelHighScore.UpdateLabel("Best: " + prevHighScore.ToString("F1") + "m");

			m_labelScore.UpdateLabel(curScore.ToString("F1") + "m");
			m_gameoverLabelScore.UpdateLabel(curScore.ToString("F1") + "m");

		}

		public void SpawnNextBackground(){
			if (m_bgLastSpawned == null){
			}
		}


		/// <summary>
		/// Random.Range with int bounds excludes the max, so end + 1 makes end reachable:
		/// DIFF_DOWN_1 to DIFF_DOWN_2 yields 1 or 2. The very first chunk ignores this pick and
		/// uses m_goChunks[0].
		/// </summary>
		public void SpawnDiff(ChunkDifficulties start, ChunkDifficulties end) {
			MakeNewSeed ();
			int nRand = Random.Range ((int)start, ((int)end + 1));
			if (m_chunkLastSpawned == null) {
				m_chunkLastSpawned = Singleton<OObjectMgr>.Instance.Spawn2D (m_sFolderName + m_goChunks [0].name, Vector2.zero).GetComponent<R9_Chunk> ();
			} else {
				R9_Chunk rChunk = Singleton<OObjectMgr>.Instance.Spawn2D (m_sFolderName + m_goChunks[nRand].name, m_chunkLastSpawned.GetNextPosition ()).GetComponent<R9_Chunk> ();
				// Overrides the spawn position with the previous chunk's exit chosen by the new
				// chunk's m_deg, so the joint depends on the incoming piece's angle class.
				rChunk.transform.position = m_chunkLastSpawned.m_tNext[(int)rChunk.m_deg].position;
				m_chunkLastSpawned = rChunk;
				m_chunkLastSpawned.SetScore (m_nSpawnCount);
			}
			m_chunkLastSpawned.Reset ();
		}


        public void Spawn(){
			float score = Singleton<OGDatastore>.Instance.gameDb.ROUND9_GAME_BEST_SCORE;

			if (m_nSpawnCount < m_diffLevels.Length) {
				switch (m_diffLevels[m_nSpawnCount]) {
				case EditorDifficulties.DIFF_DOWN_SET_1:	
					// Below a stored best of 10, the third chunk of each set is left out.
					if (score < 10f) {
						SpawnDiff (ChunkDifficulties.DIFF_DOWN_1, ChunkDifficulties.DIFF_DOWN_2);
					} else {
						SpawnDiff (ChunkDifficulties.DIFF_DOWN_1, ChunkDifficulties.DIFF_DOWN_3);
					}
					break;

				case EditorDifficulties.DIFF_UP_SET_1:	
						if (score < 10f) {
							SpawnDiff (ChunkDifficulties.DIFF_UP_1, ChunkDifficulties.DIFF_UP_2);
						} else {
							SpawnDiff (ChunkDifficulties.DIFF_UP_1, ChunkDifficulties.DIFF_UP_3);
						}
					break;

				case EditorDifficulties.DIFF_FLAT_SET_1:	
						if (score < 10f) {
							SpawnDiff (ChunkDifficulties.DIFF_FLAT_1, ChunkDifficulties.DIFF_FLAT_2);
						} else {
							SpawnDiff (ChunkDifficulties.DIFF_FLAT_1, ChunkDifficulties.DIFF_FLAT_3);
						}
					break;
				}
			}else{
				SpawnDiff(ChunkDifficulties.DIFF_DOWN_1, ChunkDifficulties.DIFF_FLAT_3);
			}


            // Counted after spawning, so the first call reads m_diffLevels[0].
            m_nSpawnCount++;
        }


		void MakeNewSeed() {
		// Set up a new random number generator sequence based on the ticks on the current clock.
			Random.seed = ( int )System.DateTime.Now.Ticks;
		}
	}



}
