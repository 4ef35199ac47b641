/*
 * Runs the options panel. Each toggle handler flips one boolean preference on the User singleton
 * and then redraws all four toggle sprites from User, so the sprites follow stored state and not
 * local fields. The sign-in button label is chosen from the platform social user's authentication
 * state when the panel is enabled, and again after a sign-out or a successful sign-in. Reset asks
 * for confirmation through DialogPanel, then wipes user data while carrying over the store-front
 * cache, the four preference flags and the language key. Restore checks network reachability first
 * and only then hands off to the SelnoRelController singleton.
 */
using UnityEngine;

namespace BelroVel
{
	public class MenuPanelOptions : MenuPanelBase
	{
		[SerializeField]
		private UISprite p_ToggleMusic				= null;

		[SerializeField]
		private UISprite p_ToggleSoundEffects		= null;

		[SerializeField]
		private UISprite p_ToggleLeftHandControl	= null;

		[SerializeField]
		private UISprite p_ToggleAccelerometer		= null;

        [SerializeField]
        private GameObject p_SignInOutButton        = null;

        [SerializeField]
        private UILabel p_SignInOut                 = null;

		/// <summary>
		/// Hides the panel as soon as it loads, so OnEnable runs each time the panel is activated
		/// afterwards.
		/// </summary>
		void Awake()
		{
			gameObject.SetActive(false);
		}

		void OnEnable()
		{
			// Redraws the toggles on every activation because the User values may have changed
			// while the panel was hidden.
			_UpdateToggleGraphics();

            // The label names the action the button will perform: log out when already
            // authenticated, log in otherwise.
            p_SignInOut.text = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation((Social.Active.localUser.authenticated) ? "menuButtonLogOut" : "menuButtonLogIn");

            p_SignInOutButton.SetActive(true);
        }

		/// <summary>
		/// Maps each of the four User flags to the toggle_on or toggle_off sprite name; every
		/// Button_ toggle handler calls this right after changing its flag.
		/// </summary>
		void _UpdateToggleGraphics()
		{
			p_ToggleMusic.spriteName				= (SingletonMonoBehaviour<User>.Instance.musicEnabled) ? "toggle_on" : "toggle_off";
			p_ToggleSoundEffects.spriteName			= (SingletonMonoBehaviour<User>.Instance.soundEnabled) ? "toggle_on" : "toggle_off";
			p_ToggleLeftHandControl.spriteName		= (SingletonMonoBehaviour<User>.Instance.leftHandControl) ? "toggle_on" : "toggle_off";
			p_ToggleAccelerometer.spriteName		= (SingletonMonoBehaviour<User>.Instance.swipeControl) ? "toggle_on" : "toggle_off";
		}

		public void Button_Music()
		{
			// Reads, negates and writes back the stored flag, then redraws; the other three toggle
			// handlers follow the same pattern.
			SingletonMonoBehaviour<User>.Instance.musicEnabled = !SingletonMonoBehaviour<User>.Instance.musicEnabled;
			_UpdateToggleGraphics();
		}

		public void Button_SoundEffects()
		{
			SingletonMonoBehaviour<User>.Instance.soundEnabled = !SingletonMonoBehaviour<User>.Instance.soundEnabled;
			_UpdateToggleGraphics();
		}

		public void Button_LeftHandControl()
		{
			SingletonMonoBehaviour<User>.Instance.leftHandControl = !SingletonMonoBehaviour<User>.Instance.leftHandControl;
			_UpdateToggleGraphics();
		}

		public void Button_Accelerometer()
		{
			SingletonMonoBehaviour<User>.Instance.swipeControl = !SingletonMonoBehaviour<User>.Instance.swipeControl;
			_UpdateToggleGraphics();
		}

        /// <summary>
        /// Works as a sign-in/sign-out switch keyed on the current authentication state. Sign-out
        /// updates the label at once. Sign-in reports through a callback, and the label only
        /// changes there when lResult is true.
        /// </summary>
        public void Button_SignOut()
        {
            if (Social.Active.localUser.authenticated)
            {
                SingletonMonoBehaviour<FAchievementManager>.Instance.SignOut();
                p_SignInOut.text = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation("menuButtonLogIn");
            }
            else
            {
                SingletonMonoBehaviour<FAchievementManager>.Instance.SignIn((bool lResult) =>
                {
                    // On failure the label stays on log in and a 700 by 400 dialog with a single
                    // Ok button is shown; the remaining arguments are passed as null.
                    if (lResult)
                    {
                        p_SignInOut.text = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation("menuButtonLogOut");
                    }
                    else
                    {
                        SingletonMonoBehaviour<DialogPanel>.Instance.ShowDialog(
                            700,
                            400,
                            "Could not connect to Google Play Services\nPlease check you are online and try again",
                            "Ok",
                            null,
                            null);
                    }                
                });
            }
        }

        /// <summary>
        /// The wipe runs only inside the OK callback; the cancel slot is passed null, so cancelling
        /// leaves all data untouched.
        /// </summary>
        public void Button_ResetTheGame()
        {
            SingletonMonoBehaviour<DialogPanel>.Instance.ShowDialog(
                630,
                420,
                SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.dialogResetGame.ToString()),
                SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.dialogButtonOk.ToString()),
                () =>
                {
                    // The store-front cache and version are read only when the cache key exists;
                    // otherwise they stay null and 0 and are not written back after the wipe.
                    string storeFrontCache = null;
                    int version = 0;
                    if (SingletonMonoBehaviour<User>.Instance.HasSetting("storeFrontCache"))
                    {
                        SingletonMonoBehaviour<User>.Instance.GetSetting("storeFrontCache", out storeFrontCache);
                        SingletonMonoBehaviour<User>.Instance.GetSetting("storeFrontVersion", out version);
                    }

                    // get current settings so they persist on reset

                    bool musicEnabled = SingletonMonoBehaviour<User>.Instance.musicEnabled;    // music
                    bool soundEnabled = SingletonMonoBehaviour<User>.Instance.soundEnabled;    // sfx
                    bool leftSideEnabled = SingletonMonoBehaviour<User>.Instance.leftHandControl;   // controls
                    bool swipeEnabled = SingletonMonoBehaviour<User>.Instance.swipeControl;    // control type
                    

                    // language
                    string currentLanguage = null;
                    // The language comes straight from PlayerPrefs rather than from User, so it is
                    // captured separately here.
                    if (PlayerPrefs.HasKey("langCode"))
                        currentLanguage = PlayerPrefs.GetString("langCode");

                    // clear the user
                    SingletonMonoBehaviour<User>.Instance.ClearAll();

                    // set the cache data and version back
                    if (storeFrontCache != null)
                    {
                        // Written back only after ClearAll; the snapshot taken above must come
                        // first, since clearing before reading would lose these values.
                        SingletonMonoBehaviour<User>.Instance.SetSetting("storeFrontCache", storeFrontCache);
                        SingletonMonoBehaviour<User>.Instance.SetSetting("storeFrontVersion", version);
                    }

                    // set current settings back

                    SingletonMonoBehaviour<User>.Instance.musicEnabled = musicEnabled;
                    SingletonMonoBehaviour<User>.Instance.soundEnabled = soundEnabled;
                    SingletonMonoBehaviour<User>.Instance.leftHandControl = leftSideEnabled;
                    SingletonMonoBehaviour<User>.Instance.swipeControl = swipeEnabled;

                    // Rewritten only if the key existed before the reset, so a missing language
                    // key stays missing.
                    if (currentLanguage != null)
                    {
                        PlayerPrefs.SetString("langCode", currentLanguage);
                    }

                    // update the gold display
                    SingletonMonoBehaviour<MenuController>.Instance.UpdateGoldDisplay(SingletonMonoBehaviour<User>.Instance.numGold);

                },
                null,
                SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.dialogButtonCancel.ToString()),
                null,
                null);
        }

        /// <summary>
        /// With no network it shows a message and returns early. Otherwise it delegates to the
        /// SelnoRelController singleton, and logs an error instead if no instance is found.
        /// </summary>
        public void Button_RestoreIPA()
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                SingletonMonoBehaviour<DialogPanel>.Instance.ShowDialog(
                700,
                400,
                SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.RestorePurchaseNoConnection.ToString()),
                SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.dialogButtonOk.ToString()),
                null,
                null);

                return;
            }

            var selnoRelController = SingletonMonoBehaviour<SelnoRelController>.Instance;

            if(selnoRelController != null)
            {
                selnoRelController.RestorePurchases();
            }
            else
            {
                Debug.LogError("[Options] Could not find SelnoRelController instance.");
            }
        }
	}
}
