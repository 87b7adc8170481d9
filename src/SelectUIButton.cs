/*
 * Gives the assigned UI button selection focus when this component starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectUIButton : MonoBehaviour {
    [SerializeField]
    private Button _button = default(Button);

	void Start () {
        _button.Select();
	}
}
