/*
 * Fills the survival game-over panel each time it is enabled: seconds survived, saved top score, a
 * new-record badge, the best saved stars for the current survival level, and the stars earned this
 * run. It reads GameModel on activation, so the score, NewHighScore and SurvivalStarsCurrent must
 * be final before the panel is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverUI : MonoBehaviour
{
    [SerializeField]
    private Text _secondsAmountText;

    [SerializeField]
    private Text _highScoreText;

    [SerializeField]
    private GameObject _newRecordText;

    [SerializeField]
    private Text _playLevelsText;
	
	[SerializeField]
    private Sprite _starFull;
	
	[SerializeField]
    private Sprite _starEmpty;
	
	[SerializeField]
    private Image[] _starsTop;
	
	[SerializeField]
    private Image[] _starsCurrent;

    private void OnEnable()
    {
		_secondsAmountText.text = GameModel.TimeSurvived.ToString("#0.0") + " Seconds";
        _highScoreText.text = "Your Top Score: " + GameModel.HighScore.ToString("#0.0") + " seconds";
        _playLevelsText.text = GameModel.LevelIndexMax + " Levels";

        _newRecordText.SetActive(GameModel.NewHighScore);
		
		SetStarsTop(GameModel.GetStarsSurvivalLevel(GameModel.LevelIndexSurvival));
		SetStarsCurrent(GameModel.SurvivalStarsCurrent);
    }
	
    private void Update()
    {
    }
	
	private void SetStarsTop(int count)
    {
        // Every image is reset first, so 3 images with count 2 read full, full, empty.
        for (int i = 0; i < _starsTop.Length; i++)
        {
            _starsTop[i].sprite = _starEmpty;
            if (i < count)
            {
                _starsTop[i].sprite = _starFull;
            }
        }
    }
	
	private void SetStarsCurrent(int count)
    {
        for (int i = 0; i < _starsCurrent.Length; i++)
        {
            _starsCurrent[i].sprite = _starEmpty;
            if (i < count)
            {
                _starsCurrent[i].sprite = _starFull;
            }
        }
    }
}
