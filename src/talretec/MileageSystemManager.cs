/*
 * Runs the character shop: an array of CharacterShopItem entries whose lock flags are saved in
 * OGDatastore, plus a preview unicycle that shows the selected item. Reset is the central step: it
 * reloads the lock state, shows either the lock label or the download button, shows or hides the
 * arrows, then applies the item's sprites and part positions. Next, Prev, Goto and UnlockCurrent
 * change the index or the lock state and then call Reset. didUnlockSomething unlocks the items a
 * score reaches and records the last one, and ActivateUnlocked later jumps to it.
 * CharacterController reads getCurrent to dress the player.
 */
using UnityEngine;
using System.Collections.Generic;

namespace talretec{
	public class MileageSystemManager : Singleton<MileageSystemManager> {

		public OButton btnNext, btnPrev;

		/// <summary>
		/// -1 means no item is waiting to be shown. Reset and ActivateUnlocked set it back to -1.
		/// </summary>
		private int m_nLastIndexUnlocked = -1;

		public int m_nCharIndex = 0;
		public CharacterShopItem[] m_shopItem;

		public OLabel 		m_labelIsUnlocked;
	
		public OButton		m_btnDownload;

		public GameObject m_goUnicycle;
		public GameObject m_goSeat;
		public GameObject m_goBody;
		public GameObject m_goWheel;
		public SpriteRenderer 	m_spriteCharBody;
		public SpriteRenderer 	m_spriteCharSeat;
		public SpriteRenderer 	m_spriteCharWheel;
		public SpriteRenderer 	m_spritePedal1;
		public SpriteRenderer 	m_spritePedal2;

		private Vector2 m_vBodyLocalPosition;
		private Vector2 m_vSeatLocalPosition;
		private Vector2 m_vWheelLocalPosition;
		public CircleCollider2D m_colliderWheel;

		public OButton			m_btnPlay;

		// Use this for initialization
		void Start () {

			// Restores the last used index before the first Reset. Reset indexes the array with
			// it, so the stored value must be a valid index.
			m_nCharIndex = Singleton<OGDatastore>.Instance.gameDb.ROUND9_GAME_LASTUSED;

			Reset();
		}
		
		// Update is called once per frame
		void Update () {

		
		}

		/// <summary>
		/// Items marked special are skipped, so this is true only if a non-special item is still
		/// locked.
		/// </summary>
		public bool CanUnlockAnything()
		{
			for(int i = 0; i < m_shopItem.Length; ++i)
			{
				if(m_shopItem[i].m_bIsLocked && !m_shopItem[i].m_bIsSpecial)
				{
					return true;
				}
			}

			return false;
		}

		public bool CanUnlockNext(int current, float score)
		{
			// The clamp turns the last index into "no next item". For example, with 5 items and
			// current 4, nNextIndex is clamped to 4 and the method returns false.
			int nNextIndex = Mathf.Clamp((current + 1), 0, m_shopItem.Length-1);

			if(nNextIndex == current)
				return false;

			return m_shopItem[nNextIndex].m_fMileageRequired <= score;
		}

		/// <summary>
		/// Unlocks in array order. It keeps going through items whose required distance is met and
		/// stops at the first locked item it cannot reach. That item's goal is then shown, for
		/// example "300m to unlock", and null is returned, unless this call unlocked an item: then
		/// that one is returned and "Unlocked!" stays.
		/// </summary>
		public CharacterShopItem didUnlockSomething(float score, OButton unlockButton, OLabel unlockLabel)
		{
			unlockLabel.gameObject.SetActive(true);

			CharacterShopItem unlockedShop = null;

			//1 new thing unlocked
			for(int i = 0; i < m_shopItem.Length; ++i)
			{
				if(m_shopItem[i].m_bIsLocked && m_shopItem[i].m_fMileageRequired <= score && !m_shopItem[i].m_bIsSpecial)
				{

					m_shopItem[i].m_bIsLocked = false;
					unlockedShop = m_shopItem[i];

					Dictionary<string, string> dict = new Dictionary<string, string>();
					dict.Add("unlockedCharacterIndex", System.Convert.ToString(i));

					// Each unlock bumps the analytics counter and tags an event with the item's
					// index.
					OG.analyticsDb.playerAttributes.charactersUnlocked += 1;

					Singleton<OGAnalytics>.Instance.TagEvent(OGConstant.EventCharacterUnlocked,dict, true);

					// SaveShop stores the index as it was before this unlock. The next line then
					// stores the new index directly.
					SaveShop();

					unlockButton.isDisabled = false;
					unlockButton.GetComponent<SpriteRenderer>().color = Color.white;
					unlockLabel.UpdateLabel("Unlocked!");

					m_nLastIndexUnlocked = i;

					unlockButton.GetComponent<SpriteRenderer>().sprite = m_shopItem[i].m_sprPreview;

					m_nCharIndex = i;
					Singleton<OGDatastore>.Instance.gameDb.ROUND9_GAME_LASTUSED = m_nCharIndex;

					Debug.Log("i: "+i+" canunlock: "+CanUnlockAnything());

					// The method returns as soon as the next array item's requirement exceeds the
					// score. For example, with requirements of 100 and 300 and a score of 150,
					// item 0 is unlocked and returned.
					if(!CanUnlockNext(i, score))
					{
						return m_shopItem[i];
					}

				}
				else if(m_shopItem[i].m_bIsLocked && !m_shopItem[i].m_bIsSpecial)
				{
					// If an earlier item was unlocked in this call, that item is returned and
					// "Unlocked!" stays on the label.
					if(unlockedShop != null)
						return unlockedShop;

					unlockButton.isDisabled = true;
					unlockLabel.UpdateLabel(m_shopItem[i].m_fMileageRequired+"m to unlock");
					unlockButton.GetComponent<SpriteRenderer>().sprite = m_shopItem[i].m_sprPreview;

					return null;

				}
			}

			// Reached only when no non-special item is still locked after the loop. The label is
			// hidden and null is returned, unless this call unlocked an item.
			if(unlockedShop != null)
				return unlockedShop;

			unlockLabel.gameObject.SetActive(false);

			return null;
		}

		public CharacterShopItem getCurrent()
		{
			return m_shopItem[m_nCharIndex];
		}

		private void SaveShop()
		{
			// Builds one "index_bool" token per item, each followed by a space. For example,
			// "0_False 1_True 2_True ".
			string unlockables = "";
			for(int i = 0; i < m_shopItem.Length; ++i)
			{
				unlockables += "" + i + "_" + m_shopItem[i].m_bIsLocked + " ";
			}

			Singleton<OGDatastore>.Instance.gameDb.ROUND9_GAME_UNLOCKABLES = unlockables;
			Singleton<OGDatastore>.Instance.gameDb.ROUND9_GAME_LASTUSED = m_nCharIndex;
			
			Debug.Log (unlockables);

		}

		private void LoadShop()
		{

			string unlockables = Singleton<OGDatastore>.Instance.gameDb.ROUND9_GAME_UNLOCKABLES;

			// If nothing is stored yet, the string is seeded from the items' current lock flags
			// and saved.
			if(unlockables == string.Empty)
			{
				for(int i = 0; i < m_shopItem.Length; ++i)
				{
					unlockables += "" + i + "_" + m_shopItem[i].m_bIsLocked + " ";
				}
				Singleton<OGDatastore>.Instance.gameDb.ROUND9_GAME_UNLOCKABLES = unlockables;

				Debug.Log("toLoad: "+unlockables);
			}

			string[] entries = unlockables.Split(' ');

			// The trailing space leaves an empty last entry, hence Length-1. Entries map to items
			// by position, and the number before "_" is not read. The stored string must not hold
			// more entries than m_shopItem.
			for(int i = 0; i < entries.Length-1; ++i)
			{

				m_shopItem[i].m_bIsLocked = bool.Parse(entries[i].Split('_')[1]);
				Debug.Log("chunk: "+entries[i]+" is unlocked? "+m_shopItem[i].m_bIsLocked);

			}
		}

		public void UnlockCurrent()
		{
			getCurrent().m_bIsLocked = false;

			// The state is saved before Reset, because Reset reloads the lock flags from the
			// datastore.
			SaveShop ();

			Reset();

			// The play button is disabled while the selected item is locked.
			m_btnPlay.Disable(getCurrent().m_bIsLocked);
		}

		public void Next()
		{
			// The index is clamped, so calling Next at the last item leaves it unchanged. Prev
			// does the same at 0.
			m_nCharIndex = Mathf.Clamp((m_nCharIndex+1), 0, m_shopItem.Length-1);

			Reset();

			m_btnPlay.Disable(getCurrent().m_bIsLocked);
		}

		public void Prev()
		{
			m_nCharIndex = Mathf.Clamp((m_nCharIndex-1), 0, m_shopItem.Length-1);

			Reset();

			m_btnPlay.Disable(getCurrent().m_bIsLocked);
		}

		public void Goto(int index)
		{
			// The index is used as given, so it must lie within m_shopItem.
			m_nCharIndex = index;

			Reset();
		}

		public void Reset()
		{
			LoadShop ();

			//do updates to show correct amount of stuff
			m_btnDownload.gameObject.SetActive(false);
			m_labelIsUnlocked.gameObject.SetActive(false);

			// Locked special items show the download button. Locked normal items show their
			// distance goal, and unlocked ones show "Unlocked".
			if(getCurrent().m_bIsLocked)
			{
				if(getCurrent().m_bIsSpecial)
				{
					m_btnDownload.gameObject.SetActive(true);
				}
				else
				{
					m_labelIsUnlocked.UpdateLabel(getCurrent().m_fMileageRequired+"m to unlock");
					m_labelIsUnlocked.gameObject.SetActive(true);
				}
			}
			else
			{//active labelunlocked
				m_labelIsUnlocked.UpdateLabel("Unlocked");
				m_labelIsUnlocked.gameObject.SetActive(true);
			}

			m_goUnicycle.transform.localPosition = new Vector2(0, 0.93f);

			btnNext.gameObject.SetActive(true);
			btnPrev.gameObject.SetActive(true);

			// Hides the Prev arrow at the first item and the Next arrow at the last one.
			if(m_nCharIndex == 0)
			{
				btnPrev.gameObject.SetActive(false);
			}
			else if(m_nCharIndex == m_shopItem.Length-1)
			{
				btnNext.gameObject.SetActive(false);
			}

			// SetupCharPlayer must come first, because ResetTires uses the positions it stores.
			SetupCharPlayer();
			ResetTires();

			m_nLastIndexUnlocked = -1;
		}

		public void ActivateUnlocked()
		{
			if(m_nLastIndexUnlocked != -1)
			{
				Goto(m_nLastIndexUnlocked);
			}

			m_nLastIndexUnlocked = -1;
		}

		public void ResetTires()
		{
			m_goBody.transform.localPosition = m_vBodyLocalPosition;

			m_goSeat.transform.localPosition = m_vSeatLocalPosition;

			m_goWheel.transform.localPosition = m_vWheelLocalPosition;

		}

		public void SetupCharPlayer()
		{
			CharacterShopItem current = Singleton<MileageSystemManager>.Instance.getCurrent();

			m_vBodyLocalPosition = current.m_bodyPosition.localPosition;
			m_vSeatLocalPosition = current.m_seatPosition.localPosition;
			m_vWheelLocalPosition = current.m_wheelPosition.localPosition;

			m_colliderWheel.radius = current.m_wheelRadius;

			m_spriteCharBody.sprite = current.m_bodySprite;

			m_spriteCharSeat.sprite = current.m_seatSprite;

			m_spriteCharWheel.sprite = current.m_wheelSprite;

			m_spritePedal1.sprite = current.m_pedalSprite1;

			m_spritePedal2.sprite = current.m_pedalSprite2;

			//check if locked if it slocked to show make the asset deepen darken

			


			if(current.m_bIsLocked)
			{
				// Locked items are tinted black at 40% opacity so they show as silhouettes.
				// Unlocked items get full white.
				m_spritePedal2.color = m_spriteCharBody.color = m_spriteCharSeat.color = m_spriteCharWheel.color = m_spritePedal1.color = m_spritePedal2.color = new Color(0,0,0,0.4f);
			}
			else
			{
				m_spritePedal2.color = m_spriteCharBody.color = m_spriteCharSeat.color = m_spriteCharWheel.color = m_spritePedal1.color = m_spritePedal2.color = Color.white;
			}

			//destroy and re create colliders? buggy as heck!
			Destroy (m_spriteCharSeat.gameObject.GetComponent<PolygonCollider2D>());
			// Re-adding the PolygonCollider2D components makes them trace the newly assigned
			// sprites.
			Destroy (m_spriteCharBody.gameObject.GetComponent<PolygonCollider2D>());
			
			m_spriteCharSeat.gameObject.AddComponent<PolygonCollider2D>();
			m_spriteCharBody.gameObject.AddComponent<PolygonCollider2D>();
		
		}
	}
}
