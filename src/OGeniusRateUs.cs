/*
 * Runs a rate-us panel: ShowRateUs slides it up on every fifth eligible call, a hand sweeps across
 * the stars as a demo, and then touches light the stars up to the finger until release picks a
 * thank-you or the store. LateUpdate draws the stars from m_eRateUsState, while LeanTween
 * completion callbacks advance that state in order. The RATING_DONE flag and the RATEUS_ENABLED
 * setting gate each showing.
 */
using UnityEngine;

public class OGeniusRateUs : MonoBehaviour {

	public string RATEUS_URL_IOS = "itms://itunes.apple.com/sg/app/hardest-game-ever-2/id606080169?mt=8";
	public string RATEUS_URL_ANDROID = "https://play.google.com/store/apps/details?id=org.rentelor.games";
	private RateUsStates m_eRateUsState;

	public static OGeniusRateUs Instance;

	string m_sRateUs = "Help Rate Us";
	string m_sThankYou = "Submitted, Thank you!";
	string m_sThankYou2 = "Thank you!";
	
	public Sprite[] m_spriteStars;
	[HideInInspector]
	public GeniusRateStar[] m_RateUsStars;
	public GameObject m_objectContainer;
	public GameObject m_objectHand;
	private bool m_isRateUsShown = false;
	private bool m_isFromRateUs  = false;
	private bool m_isHandAnimation = false;
	public OLabel m_lblRateUs;
	private bool m_hasRatings = false;
	private int m_counter;



	private bool m_isRemoteConfigEnable = true;
	
	void Awake()
	{
		Instance = this;
	}
	
	// Use this for initialization
	void Start () {
		m_RateUsStars = GetComponentsInChildren<GeniusRateStar>();
	}
	
	// Update is called once per frame
	void Update () {

		// Space requests the panel through the normal gating, and Return clears RATING_DONE so the
		// panel can be shown again.
		if(Input.GetKeyDown(KeyCode.Space))
		{
			ShowRateUs();
		}

		if(Input.GetKeyDown(KeyCode.Return))
		{
			
			ODBMgr.Instance.setBool("RATING_DONE" , false );
		}


	
	}

	Vector3 StartingPoint;
	Vector3 EndingPoint;
	RaycastHit2D[] StarRay;
	
	public virtual void LateUpdate()
	{
		switch(m_eRateUsState)
		{	
		case RateUsStates.START:
		default:
			break;
		case RateUsStates.ANIMATE_HAND:
			StartingPoint = m_RateUsStars[0].gameObject.transform.position;
			EndingPoint = m_objectHand.transform.position;
			// The ray runs right from the first star across the horizontal gap to half a unit left
			// of the hand, so only stars the hand has passed get hit; every star is reset to the
			// unlit sprite first.
			StarRay = Physics2D.RaycastAll(StartingPoint, Vector2.right, Vector3.Distance(new Vector3(StartingPoint.x,0,0), new Vector3(m_objectHand.transform.position.x - 0.5f,0,0)));
			
			
			
			for(int i = 0; i < m_RateUsStars.Length; i++)
			{
				m_RateUsStars[i].setSprite(m_spriteStars[0],false);
			}
			
			foreach(RaycastHit2D HitRay in StarRay)
			{
				if(HitRay.collider.gameObject.name == "RateUsStar")
				{
					HitRay.collider.gameObject.GetComponent<GeniusRateStar>().setSprite(m_spriteStars[1],true);
				}
			}
			
			
			break;
		case RateUsStates.RATE_US:
			
			// While the finger is on the panel, the same raycast uses the touch x, so every star
			// from the first up to the finger is lit. Cancelling tweens on this object stops any
			// slide still pending.
			if(OInputMgr.Instance.isTouch() && OInputMgr.Instance.isSpriteTouch(m_objectContainer))
			{
				LeanTween.cancel(gameObject);
				m_lblRateUs.UpdateLabel(m_sRateUs);
				StartingPoint = m_RateUsStars[0].gameObject.transform.position;
				EndingPoint = OInputMgr.Instance.getTouchPos();
				StarRay = Physics2D.RaycastAll(StartingPoint, Vector2.right, Vector3.Distance(new Vector3(StartingPoint.x,0,0), new Vector3(EndingPoint.x,0,0)));
				
				
				for(int i = 0; i < m_RateUsStars.Length; i++)
				{
					m_RateUsStars[i].setSprite(m_spriteStars[0],false);
				}
				
				foreach(RaycastHit2D HitRay in StarRay)
				{
					if(HitRay.collider.gameObject.name == "RateUsStar")
					{
						HitRay.collider.gameObject.GetComponent<GeniusRateStar>().setSprite(m_spriteStars[1],true);
					}
				}
				
			}
			
			if(OInputMgr.Instance.isTouchUp() && OInputMgr.Instance.isSpriteTouch(m_objectContainer))
			{
				// The 7-second auto-hide timer is a tween on the hand object, so cancelling it
				// here stops it from hiding the panel after a choice.
				LeanTween.cancel(m_objectHand);
				
				
				if (m_RateUsStars[(m_RateUsStars.Length - 1)].isDisable())
				{
					HideRateUs(true);
				}
				else
				{
					ShowThankYou();
				}


				m_hasRatings = true;
				
			}
			// CHECKS IF YOU HAVE RATINGS
			if(!(OInputMgr.Instance.isSpriteTouch(m_objectContainer)) && m_hasRatings == false)
			{
				// Touching outside the panel before any release clears the stars. Once
				// m_hasRatings is set, the last lighting stays until DoneRating resets it.
				for(int i = 0; i < m_RateUsStars.Length; i++)
				{
					m_RateUsStars[i].setSprite(m_spriteStars[0],false);
				}
			}
			
			
			break;
		}

	
	}

	public void OnApplicationPause(bool paused)
	{
		if(!paused)
		{
			if(m_isFromRateUs)
			{
				// This branch runs only on a resume after ShowFiveStarRating sent the player to
				// the store: the panel rises two units with a thank-you, then HideFiveStarRating
				// slides it away.
				LeanTween.moveLocalY(gameObject, transform.position.y + 2.0f, 0.5f).setEase (LeanTweenType.easeOutCubic).setOnComplete(HideFiveStarRating);
				m_lblRateUs.UpdateLabel(m_sThankYou2);
				m_isFromRateUs = false;
				m_eRateUsState = RateUsStates.DONE;
			}
			
		}
	}
	
	

	void ShowFiveStarRating()
	{
		Rate(5);
		ODBMgr.Instance.setBool("RATING_DONE" , true );
		m_eRateUsState = RateUsStates.DONE;
		m_isFromRateUs = true;
	}

	void ShowThankYou()
	{
		m_lblRateUs.UpdateLabel(m_sThankYou);
		HideRateUs(false);
	}


	
	public void HideRateUs(bool is5Star)
	{
		if(is5Star)
		{
			// This branch leads to the store through ShowFiveStarRating. The other branch drops
			// farther, waits longer and ends the flow in DoneRating.
			LeanTween.moveLocalY(gameObject, transform.position.y - 2.0f, 0.5f).setEase (LeanTweenType.easeOutCubic).setOnComplete(ShowFiveStarRating).setDelay(1.0f);
		}
		else
		{
			LeanTween.moveLocalY(gameObject, transform.position.y - 3.0f, 0.5f).setDelay(1.5f).setEase (LeanTweenType.easeOutCubic).setOnComplete(DoneRating);
		}
		
		
	}
	
	public void HideFiveStarRating()
	{
		LeanTween.moveLocalY(gameObject, transform.position.y - 3.0f, 0.3f).setDelay(1.0f).setEase (LeanTweenType.easeOutCubic).setOnComplete(DoneRating);
	}

	
	
	
	void DoneRating()
	{
		m_hasRatings = false;
		m_isRateUsShown = false;
		// Sets game speed to 2.5 once the panel closes; ShowRateUs sets it to 1 when the panel
		// opens.
		Time.timeScale = 2.5f;
		m_eRateUsState = RateUsStates.DONE;
		LeanTween.cancel(gameObject);

	}
	
	public bool ShowRateUs()
	{
		if(ORemoteConfigMgr.Instance.getInt("RATEUS_ENABLED") == 0 )
			return false;
		
		if(ODBMgr.Instance.getBool("RATING_DONE") == true)
			return false;


		// Only calls that pass both gates are counted. With no panel showing, calls 1 to 4 return
		// false and call 5 opens the panel, then 10, 15 and so on.
		m_counter ++;
		Debug.Log("Rating Counter: " + m_counter + "RATINGS: " + ODBMgr.Instance.getBool("RATING_DONE"));
		
		if(!m_isRateUsShown && m_counter % 5 == 0)
		{
			LeanTween.cancel(gameObject);
			LeanTween.moveLocalY(gameObject, transform.position.y + 3.0f, 0.5f).setEase (LeanTweenType.easeOutCubic).setOnComplete(AnimateRateUs);
			m_lblRateUs.UpdateLabel(m_sRateUs);
			m_isRateUsShown = true;
			m_eRateUsState = RateUsStates.START; 
			Time.timeScale = 1;

			return true;
		}
		else
		{

			return false;
		}
	}


	
	private void AnimateRateUs()
	{

		m_eRateUsState = RateUsStates.ANIMATE_HAND;
		// The hand starts half a unit right of and below the first star, then sweeps in one second
		// to 0.7 past the last star's x.
		m_objectHand.transform.position = new Vector3(m_RateUsStars[0].transform.position.x + 0.5f , m_RateUsStars[0].transform.position.y - 0.5f, m_RateUsStars[0].transform.position.z);
		m_objectHand.SetActive(true);
		m_isHandAnimation = true;
		LeanTween.moveX(m_objectHand.gameObject, m_RateUsStars[m_RateUsStars.Length - 1].transform.position.x + 0.7f, 1.0f).setOnComplete(AnimateHandDelay);
	}
	
	void AnimateHandDelay()
	{
		// A zero-length tween with a delay acts as a one-second timer; the 7-second hide timer
		// below uses the same trick.
		LeanTween.moveLocalX(m_objectHand.gameObject,0,0).setDelay(1.0f).setOnComplete(DoneAnimateRateUs);
	}
	
	void DoneAnimateRateUs()
	{

		m_eRateUsState = RateUsStates.RATE_US;
		m_isHandAnimation = false;
		m_objectHand.SetActive(false);
		m_isRateUsShown = true;
		for(int i = 0; i < m_RateUsStars.Length; i++)
		{
			m_RateUsStars[i].setSprite(m_spriteStars[0],false);
		}
		LeanTween.moveLocalX(m_objectHand.gameObject,0,0).setDelay(7.0f).setOnComplete(HideTimer);
		
	}
	
	void HideTimer()
	{
		HideRateUs(false);
	}
	
	public void Rate(int rating) {
		if (rating == 5) {
			// An iPhone opens the inspector's iOS store URL; elsewhere the URL comes from the
			// remote config key.
			Application.OpenURL (Application.platform == RuntimePlatform.IPhonePlayer ? RATEUS_URL_IOS : ORemoteConfigMgr.Instance.getString("RATEUS_URL_ANDROID"));
		} else {
		}
	}

}
