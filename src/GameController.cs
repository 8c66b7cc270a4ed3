using UnityEngine;
using UnityEngine.Advertisements;
using System.Globalization;
using System.IO;
using System.Linq;

public class GameController : MonoBehaviour {
	public static GameController instance;

	public int currentLevel;
	public string currentLang = "en";
	public bool[] levels;
	public int[] stars;
	public float musicVolume = 1;
	[SerializeField]
	private int levelCount = 3;

	// The first GameController lives through every scene; the copy each scene brings destroys itself.
	void Awake () {
		if(instance != null)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
		levels = new bool[levelCount];
		levels[0] = true;
		stars = new int[levelCount];
		if(File.Exists(SavePath))
		{
			string[] data = File.ReadAllLines(SavePath);
			currentLang = data[0];
			musicVolume = float.Parse(data[1], CultureInfo.InvariantCulture);
			for(int i = 0; i < levelCount && i < data[2].Length; i++)
			{
				levels[i] = data[2][i] == '1';
				stars[i] = data[3][i] - '0';
			}
		}
	}

	string SavePath
	{
		get
		{
			return Path.Combine(Application.persistentDataPath, "gamedata.txt");
		}
	}

	// Saved as four lines: language, music volume, one 0/1 a level for unlocked, one digit a level for stars.
	public void Save()
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllLines(SavePath, new string[] {
			currentLang,
			musicVolume.ToString(CultureInfo.InvariantCulture),
			string.Concat(levels.Select(level => level ? "1" : "0")),
			string.Concat(stars)
		});
	}

	// Progress goes back to the first level alone, with no stars; language and volume stay.
	public void ResetGameStats()
	{
		levels = new bool[levelCount];
		levels[0] = true;
		stars = new int[levelCount];
		Save();
	}

	public void ShowAds()
	{
		Advertisement.Show();
	}
}
