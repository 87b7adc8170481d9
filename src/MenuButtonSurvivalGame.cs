/*
 * Shows on a menu button the stars saved for the configured survival level, read once in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuButtonSurvivalGame : MonoBehaviour
{
    [SerializeField]
    private int _survivalLevelIndex;

    [SerializeField]
    private Image[] _stars;

    [SerializeField]
    private Sprite _starFull;

    [SerializeField]
    private Sprite _starEmpty;

    private void Start()
    {
		int starsCount = GameModel.GetStarsSurvivalLevel(_survivalLevelIndex);
		
		Debug.Log("starsCount = " + starsCount);
		
		SetStars(starsCount);
    }
	
	private void Update()
    {
    }

    private void SetStars(int count)
    {
        // Each image is reset to empty first, so 3 images with 1 star read full, empty, empty.
        for (int i = 0; i < _stars.Length; i++)
        {
            _stars[i].sprite = _starEmpty;
            if (i < count)
            {
                _stars[i].sprite = _starFull;
            }
        }        
    }
}
