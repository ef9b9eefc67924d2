using UnityEngine;
using SimpleJSON;

/// <summary>
/// Cross-promotion of other games. Reads the feed of promoted games from Resources and keeps the
/// game to promote now; ChangeGame moves on to the next one, remembered in PlayerPrefs. Lives in
/// the preload scene.
/// </summary>
public class FeatureGameManager : MonoBehaviour
{
    const string FEEDPATH = "FeaturedGames";
    const string GAMEINDEXSTR = "FeatureGameIndex";

    public static FeatureGameManager instance;
    public static FeatureGame gameToPromote;

    private JSONNode games;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        games = JSON.Parse(Resources.Load<TextAsset>(FEEDPATH).text)["games"];
        LoadGame(PlayerPrefs.GetInt(GAMEINDEXSTR, 0));
    }

    public void ChangeGame()
    {
        LoadGame(PlayerPrefs.GetInt(GAMEINDEXSTR, 0) + 1);
    }

    void LoadGame(int index)
    {
        index %= games.Count;
        PlayerPrefs.SetInt(GAMEINDEXSTR, index);
        JSONNode game = games[index];
        gameToPromote = new FeatureGame();
        gameToPromote.appBundle = game["appBundle"].Value;
        gameToPromote.iosStoreLink = game["iosStoreLink"].Value;
        gameToPromote.sprIcon = Resources.Load<Sprite>(game["icon"].Value);
        // The game is only promoted once its icon is loaded.
        gameToPromote.isCatched = gameToPromote.sprIcon != null;
    }
}

public class FeatureGame
{
    public string appBundle;
    public string iosStoreLink;
    public Sprite sprIcon;
    public bool isCatched;
}
