/*
 * Greys out a level button whose index is above GameModel.LevelUnlocked and disables its click.
 * The button for exactly the highest unlocked level is painted green.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour
{
	[SerializeField] private int _levelIndex;

	// Use this for initialization
	void Start ()
	{
		bool unlocked = GameModel.LevelUnlocked >= _levelIndex;
		Button button = GetComponent<Button>();
		Image image = GetComponent<Image>();

		if (!unlocked)
		{
			// Only the Button component is removed, so the Image stays visible but no longer
			// reacts to clicks.
			Destroy(button);
			Color color = Color.gray;
			color.a = 0.5f;
			image.color = color;
		}

		if (GameModel.LevelUnlocked == _levelIndex)
		{
			image.color = Color.green;
		}
	}

	// Update is called once per frame
	void Update ()
	{
	
	}
}
