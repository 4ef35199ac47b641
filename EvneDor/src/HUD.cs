using UnityEngine;

/// <summary>
/// Menu UI.
/// </summary>
public class HUD : SingletonMonoBehaviour<HUD>
{
	/// <summary>
	/// Navigation directions.
	/// </summary>
	[System.Flags]
	public enum Directions
	{
		/// <summary>
		/// Values are single bits so several directions can be combined in one mask; None clears
		/// every navigation button.
		/// </summary>
		None  = 0,
		Left  = 1,
		Right = 2,
		Up    = 4,
		Down  = 8,
	};
	
	[Header("Groups")]
	
	[SerializeField]
	private UIWidget p_Header;
	
	[SerializeField]
	private UIWidget p_Controlls;
	
	[SerializeField]
	private UIWidget p_Navigation;
	
	[SerializeField]
	private UIWidget p_Timer;
	
	[Header("Header")]
	
	[SerializeField]
	private UILabel p_CoinLabel;
	
	[SerializeField]
	private UILabel p_DistanceLabel;
	
	[SerializeField]
	private UISprite[] p_Lives;
	
	[SerializeField]
	private UISprite p_MapLeft;
	
	[SerializeField]
	private UISprite p_MapRight;
	
	[SerializeField]
	private UISprite p_PotionLeft;
	
	[SerializeField]
	private UISprite p_PotionRight;
	
	[Header("Controlls")]
	
	[SerializeField]
	private UISprite p_MoveLeft;
	
	[SerializeField]
	private UISprite p_MoveRight;
	
	[SerializeField]
	private UISprite p_JumpLeft;
	
	[SerializeField]
	private UISprite p_JumpRight;
	
	[SerializeField]
	[Header("Navigation")]
	
	private UISprite p_GoLeft;
	
	[SerializeField]
	private UISprite p_GoRight;
	
	[SerializeField]
	private UISprite p_GoUp;
	
	[SerializeField]
	private UISprite p_GoDown;
	
	[SerializeField]
	[Header("Timer")]
	
	private Transform p_Box;
	
	[SerializeField]
	private UISprite p_Fuse;
	
	[SerializeField]
	private ParticleSystem p_Smoke;
	
	[SerializeField]
	private ParticleSystem p_FuseParticle;
	
	[SerializeField]
	private AnimationCurve p_FuseTrail;
	
	[SerializeField]
	private UIWidget p_Fire;
	
	/// <summary>
	/// Box initial position.
	/// </summary>
	private Vector3 p_BoxPosition;
	
	/// <summary>
	/// Current time.
	/// </summary>
	private float p_Time;
	
	/// <summary>
	/// First awake.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		// The HUD starts hidden; Show must be called to display it.
		Hide();
	}
	
	/// <summary>
	/// Raises the enable event.
	/// </summary>
	private void OnEnable()
	{
		// Smoke story :-)
		p_Smoke.Clear();
		// Play followed by Pause leaves the system started but frozen with no particles, so Update
		// can later resume it with Play.
		p_Smoke.Play();
		p_Smoke.Pause();
	}
	
	/// <summary>
	/// Init.
	/// </summary>
	public void Start()
	{
		// Captured in Start, after Awake has hidden the object, so it records the layout position
		// that shaking offsets from.
		p_BoxPosition = p_Box.localPosition;
	}
	
	/// <summary>
	/// Update alert and smoke particle system.
	/// </summary>
	public void Update()
	{
		// Update timer alert
		if (p_Time < 0.12f)
		{
			float x = Random.Range(-3f, 3f);
			float y = Random.Range(-3f, 3f);
			float s = Random.Range(1f, 1.1f);
			p_Box.localPosition = p_BoxPosition + new Vector3(x, y, 0);
			p_Box.localScale    = new Vector3(s, s, 1);
		}
		else
		{
			p_Box.localPosition = p_BoxPosition;
			p_Box.localScale    = Vector3.one;
		}
		
		// Fire effect
		if (p_Time < 0.05f)
		{
			if (!p_Smoke.isPlaying)
			{
				p_Smoke.Play();
			}
		}
		else
		{
			p_Smoke.Stop();
			p_Smoke.Clear();
		}
		
		// The fuse width is normalised by 499 to sample the trail curve; the curve value minus 1
		// is scaled by fuse height to place the fire on the trail.
		float position = p_FuseTrail.Evaluate(p_Fuse.width/499f) - 1f;
		p_Fire.transform.localPosition = new Vector3(p_Fuse.width, (int)(position*p_Fuse.height));
	}
	
	/// <summary>
	/// Show this instance.
	/// </summary>
	public void Show()
	{
		m_GameObject.SetActive(true);
	}
	
	/// <summary>
	/// Hide this instance.
	/// </summary>
	public void Hide()
	{
		m_GameObject.SetActive(false);
	}
	
	/// <summary>
	/// Header property.
	/// </summary>
	/// <value><c>true</c> if header; otherwise, <c>false</c>.</value>
	public bool header
	{
		get
		{
			return p_Header.gameObject.activeSelf;
		}
		
		set
		{
			p_Header.gameObject.SetActive(value);
		}
	}
	
	/// <summary>
	/// Controlls property.
	/// </summary>
	/// <value><c>true</c> if controlls; otherwise, <c>false</c>.</value>
	public bool controlls
	{
		get
		{
			return p_Controlls.gameObject.activeSelf;
		}
		
		set
		{
			p_Controlls.gameObject.SetActive(value);
			
			if (value)
			{
				// The jump button sits on the side chosen by left-hand control.
				p_JumpLeft.gameObject.SetActive(SingletonMonoBehaviour<User>.Instance.leftHandControl);
				p_JumpRight.gameObject.SetActive(!SingletonMonoBehaviour<User>.Instance.leftHandControl);
			}
			
			// Swipe control overrides the value passed in, so with swipe enabled the controls
			// group always ends up hidden.
			if (SingletonMonoBehaviour<User>.Instance.swipeControl)
			{
				p_Controlls.gameObject.SetActive(false);
				p_JumpLeft.gameObject.SetActive(false);
				p_JumpRight.gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Navigation property.
	/// </summary>
	/// <value><c>true</c> if navigation; otherwise, <c>false</c>.</value>
	public bool navigation
	{
		get
		{
			return p_Navigation.gameObject.activeSelf;
		}
		
		set
		{
			p_Navigation.gameObject.SetActive(value);
		}
	}
	
	/// <summary>
	/// Timer property.
	/// </summary>
	/// <value><c>true</c> if timer; otherwise, <c>false</c>.</value>
	public bool timer
	{
		get
		{
			return p_Timer.gameObject.activeSelf;
		}

		set
		{
			p_Timer.gameObject.SetActive(value);
		}
	}
	
	/// <summary>
	/// Map property.
	/// </summary>
	/// <value><c>true</c> if map; otherwise, <c>false</c>.</value>
	public bool map
	{
		set
		{
			if (value)
			{
				// Map and potion buttons go on the side opposite the jump button.
				p_MapLeft.gameObject.SetActive(!SingletonMonoBehaviour<User>.Instance.leftHandControl);
				p_MapRight.gameObject.SetActive(SingletonMonoBehaviour<User>.Instance.leftHandControl);
			}
			else
			{
				p_MapLeft.gameObject.SetActive(false);
				p_MapRight.gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Potion property.
	/// </summary>
	/// <value><c>true</c> if potion; otherwise, <c>false</c>.</value>
	public bool potion
	{
		set
		{
			if (value)
			{
				p_PotionLeft.gameObject.SetActive(!SingletonMonoBehaviour<User>.Instance.leftHandControl);
				p_PotionRight.gameObject.SetActive(SingletonMonoBehaviour<User>.Instance.leftHandControl);
			}
			else
			{
				p_PotionLeft.gameObject.SetActive(false);
				p_PotionRight.gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Navigation property.
	/// </summary>
	/// <value>The nav.</value>
	public Directions directions
	{
		set
		{
			p_GoLeft.gameObject.SetActive(   (value & Directions.Left)  > 0);
			p_GoRight.gameObject.SetActive(  (value & Directions.Right) > 0);
			p_GoUp.gameObject.SetActive(     (value & Directions.Up)    > 0);
			p_GoDown.gameObject.SetActive(   (value & Directions.Down)  > 0);
		}
	}
	
	/// <summary>
	/// Time property.
	/// </summary>
	/// <value>The time.</value>
	public float time
	{
		set
		{
			// Check sparks
			bool sparks  = Mathf.Clamp01(value) > p_Time;
			int  current = p_Fuse.width;
			
			// Update fuse
			p_Time       = Mathf.Clamp01(value);
			// Width runs from 3 at time 0 to 506 at time 1, for example 0.5 gives 3 + 251.5,
			// truncated to 254.
			p_Fuse.width = (int)(3 + 503f*p_Time);
			
			// Sparks
			if (SingletonMonoBehaviour<HUD>.Instance.gameObject.activeSelf && sparks)
			{
				// Only runs when the fuse grew, emitting one spark every 5 units across the newly
				// added width, from the old width to the new one.
				for (int i = current; i < p_Fuse.width; i += 5)
				{
					// Uses the same curve mapping as the fire in Update, so sparks follow the
					// drawn fuse shape.
					float position = p_FuseTrail.Evaluate(i/499f) - 1f;
					p_FuseParticle.transform.localPosition = new Vector3(i, position*p_Fuse.height);
					p_FuseParticle.Emit(1);
				}
			}
		}
	}
	
	/// <summary>
	/// Lives property.
	/// </summary>
	/// <value>The lives.</value>
	public int lives
	{
		set
		{
			// Negative values count as zero, and values beyond the sprite count just show all
			// sprites.
			int lifes	= System.Math.Max(0, value);
			
			for (int i = 0; i < p_Lives.Length; i++)
			{
				p_Lives[i].gameObject.SetActive(i < lifes);
			}
		}
	}
	
	/// <summary>
	/// Gold property.
	/// </summary>
	/// <value>The gold.</value>
	public int gold
	{
		set
		{
			// Formats with group separators and then forces them to dots, for example 1234567
			// becomes 1.234.567 when the culture uses commas.
			p_CoinLabel.text = string.Format("{0:n0}", value).Replace(',', '.');
		}
	}
	
	/// <summary>
	/// Distance property.
	/// </summary>
	/// <value>The distance.</value>
	public int distance
	{
		set
		{
			// A negative distance clears the label instead of showing a value.
			if (value < 0)
			{
				p_DistanceLabel.text = string.Empty;
				return;
			}
			
			p_DistanceLabel.text = value + "m";
		}
	}
	
	/// <summary>
	/// Button left click.
	/// </summary>
	public void Button_Left()
	{
		SingletonMonoBehaviour<GameCore>.Instance.HandleInput(new MoveLeft());
	}
	
	/// <summary>
	/// Button right click.
	/// </summary>
	public void Button_Right()
	{
		SingletonMonoBehaviour<GameCore>.Instance.HandleInput(new MoveRight());
	}
	
	/// <summary>
	/// Button jump click.
	/// </summary>
	public void Button_Jump()
	{
		SingletonMonoBehaviour<GameCore>.Instance.HandleInput(new Jump());
	}
	
	/// <summary>
	/// Map click.
	/// </summary>
	public void Button_Map()
	{
		SingletonMonoBehaviour<GameCore>.Instance.ShowMap();
	}
	
	/// <summary>
	/// Button potion click.
	/// </summary>
	public void Button_Potion()
	{
		SingletonMonoBehaviour<GameCore>.Instance.UseSuperInvincibility();
	}
	
	/// <summary>
	/// Button left click.
	/// </summary>
	public void Button_GoLeft()
	{
		// Navigation arrows send the same inputs as the movement buttons.
		SingletonMonoBehaviour<GameCore>.Instance.HandleInput(new MoveLeft());
	}
	
	/// <summary>
	/// Button right click.
	/// </summary>
	public void Button_GoRight()
	{
		SingletonMonoBehaviour<GameCore>.Instance.HandleInput(new MoveRight());
	}
	
	/// <summary>
	/// Button jump click.
	/// </summary>
	public void Button_GoUp()
	{
		SingletonMonoBehaviour<GameCore>.Instance.HandleInput(new Jump());
	}
	
	/// <summary>
	/// Button down click.
	/// </summary>
	public void Button_GoDown()
	{
		SingletonMonoBehaviour<GameCore>.Instance.HandleInput(new Down());
	}
}
