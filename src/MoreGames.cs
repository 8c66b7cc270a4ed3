/*
 * Shows one randomly chosen recommended game thumbnail and opens its link when GoGameLink is
 * called. It also turns on automatic GUI animation and requests ads on start.
 */
using UnityEngine;

using UnityEngine.UI;

public class MoreGames : MonoBehaviour {

    [SerializeField]
    Image currentMoreGamesSprite;

    string currentGameLink;

    [System.Serializable]
    public struct moreGamesLnks
    {
        public Sprite gameThumb;
        public string gameLink;
    }

    public moreGamesLnks[] RecomendedGames;

    void Awake()
    {
        GEAnimSystem.Instance.m_AutoAnimation = true;
    }

	// Use this for initialization
	void Start () {
        // The integer Random.Range excludes its maximum, so the index runs from 0 to Length-1.
        // RecomendedGames needs at least one entry for the lookups below.
        int randomIndex = Random.Range(0, RecomendedGames.Length);

        currentMoreGamesSprite.sprite = RecomendedGames[randomIndex].gameThumb;
        currentGameLink = RecomendedGames[randomIndex].gameLink;

        GameController.instance.ShowAds();
	}

    public void GoGameLink()
    {
        Application.OpenURL(currentGameLink);
    }

    public void GoScene(string sceneName)
    {
        Application.LoadLevel(sceneName);
    }
}
