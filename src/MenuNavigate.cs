/*
 * Drives the main menu. On start it subscribes to language changes and applies the language stored
 * in GameController, which fills the localized labels through MyLocalizationFnc. Button handlers
 * open and close the settings and message panels, switch scenes or quit, and save language and
 * music volume through GameController.instance.Save. The data reset is a two-step confirmation in
 * the shared message panel: ResetGameData wires the yes button to ResetGameFnc, which then rewires
 * the same buttons to show a plain notice.
 */
using UnityEngine;
using UnityEngine.UI;
using SIS;


using SmartLocalization;

public class MenuNavigate : MonoBehaviour
{
    public GameObject playerGO;

    [SerializeField]
    private GameObject menuPanel;
    [SerializeField]
    private GameObject settingPanel;
    [SerializeField]
    private GameObject messagePanel;
    [SerializeField]
    private GameObject darkPanel;
    [SerializeField]
    private GameObject moreGamesPanel;


    [SerializeField]
    private Text messageText;
    [SerializeField]
    private Text settingMusicVolumeText;
    [SerializeField]
    private Text settingClearDataText;
    [SerializeField]
    private Text settingClearDataBtnText;
    [SerializeField]
    private Text settingLanguageText;
    [SerializeField]
    private Text menuShopText;
    [SerializeField]
    private Text moreGamesText;

	[SerializeField]
	private Button closeSettinPanelBtn;

	[SerializeField]
	private Button cancelBtn;
	[SerializeField]
	private Button yesBtn;
	[SerializeField]
	private Button closeMoreGames;
	[SerializeField]
	private Button playButton;

	[SerializeField]
	private Slider musicVolumeSlider;



    private LanguageManager languageManager;

    void Awake()
    {
        // Set in Awake so the slider shows the saved volume before Start runs;
        // CloseSettingWindowClicked later reads this value back.
        musicVolumeSlider.value = GameController.instance.musicVolume;
    }
    void Start()
    {
        languageManager = LanguageManager.Instance;
        // Subscribed before ChangeLanguage so the first language change fills the labels at once;
        // OnDestroy removes this handler.
        languageManager.OnChangeLanguage += MyLocalizationFnc;
        languageManager.ChangeLanguage(GameController.instance.currentLang);

        // Both elements play their move-in animation when the menu starts; MoreGamesMoveOut plays
        // the reverse for the panel.
        moreGamesPanel.GetComponent<GEAnim>().MoveIn(eGUIMove.SelfAndChildren);
        playButton.gameObject.GetComponent<GEAnim>().MoveIn(eGUIMove.SelfAndChildren);
    }

    /// <summary>
    /// The language manager outlives the menu, so the handler leaves with it.
    /// </summary>
    void OnDestroy()
    {
        LanguageManager.Instance.OnChangeLanguage -= MyLocalizationFnc;
    }

    void MyLocalizationFnc(LanguageManager thisLangManager)
    {        
        settingMusicVolumeText.text = thisLangManager.GetTextValue("Settings.musicvolume");
        settingClearDataText.text = thisLangManager.GetTextValue("Settings.cleargamedata");
        settingClearDataBtnText.text = thisLangManager.GetTextValue("Settings.cleardatabtn");
        settingLanguageText.text = thisLangManager.GetTextValue("Settings.language");
        menuShopText.text = thisLangManager.GetTextValue("Menu.shop");
        // Only this label is upper-cased after lookup.
        moreGamesText.text = thisLangManager.GetTextValue("Menu.moregames").ToUpper();
    }



    /// <summary>
    /// Applies the language at once, which raises OnChangeLanguage and refreshes the labels. It
    /// then stores and saves the code so Start restores it next time.
    /// </summary>
    public void SelectLanguage(string languageCode)
    {
        languageManager.ChangeLanguage(languageCode);
        GameController.instance.currentLang = languageCode;
        GameController.instance.Save();
    }



	public void PlayBtnClicked()
    {
		Application.LoadLevel("Levels");
    }


    public void ExitBtnClicked()
    {
        Application.Quit();
    }

    public void SettingBtnClicked()
    {
        darkPanel.SetActive(true);
        settingPanel.SetActive(true);
		// Clearing listeners first keeps repeated opens from stacking extra close handlers on the
		// button.
		closeSettinPanelBtn.onClick.RemoveAllListeners();
        closeSettinPanelBtn.onClick.AddListener(() => { CloseSettingWindowClicked(); });
    }


    public void CloseSettingWindowClicked()
    {
        darkPanel.SetActive(false);
        settingPanel.SetActive(false);
        // Volume is committed only when the window closes, so slider moves are saved once per
        // closing.
        GameController.instance.musicVolume = musicVolumeSlider.value;
        GameController.instance.Save();
    }


    public void ResetGameData()
    {
        messageText.text = LanguageManager.Instance.GetTextValue("Settings.message.erasedata");

		yesBtn.onClick.RemoveAllListeners();
		yesBtn.onClick.AddListener(() => { ResetGameFnc(); });

		// ResetGameFnc hides the cancel button for its notice step, so it is shown again here.
		cancelBtn.gameObject.SetActive(true);
		cancelBtn.onClick.RemoveAllListeners();
		cancelBtn.onClick.AddListener(() => { MessagePanel(false); });
		MessagePanel(true);
	}

	private void ResetGameFnc()
	{
        // When GetInstance yields no instance, nothing is cleared and the confirmation stays open.
        if (DBManager.GetInstance())
        {
            DBManager.ClearAll();
            // Init is called right after ClearAll so the cleared instance is set up again before
            // the game stats are reset.
            DBManager.GetInstance().Init();

            GameController.instance.ResetGameStats();

            messageText.text = LanguageManager.Instance.GetTextValue("Settings.message.dataerased");

            cancelBtn.onClick.RemoveAllListeners();

            // The second step reuses the panel as a one-button notice: cancel is hidden and yes
            // only closes the panel.
            cancelBtn.gameObject.SetActive(false);

            yesBtn.onClick.RemoveAllListeners();
            yesBtn.onClick.AddListener(() => { MessagePanel(false); });
            MessagePanel(true);
        }
	}

    public void MessagePanel(bool value)
    {
        messagePanel.SetActive(value);
    }

    public void MoreGamesMoveOut()
    {
        moreGamesPanel.GetComponent<GEAnim>().MoveOut(eGUIMove.SelfAndChildren);
    }

}
