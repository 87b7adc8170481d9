/*
 * Shows a full-screen damage flash: each GameModel.OnGetDamage event sets the image to the water
 * or red tint at full alpha, and Update then fades it out. The subscription exists only while the
 * component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class BloodScreen : MonoBehaviour
{
    [SerializeField]
    private Image _bloodImage;

    [SerializeField]
    private Color _colorRed;

    [SerializeField]
    private Color _colorWater;

    void Start()
    {
        _bloodImage.color = new Color(1, 1, 1, 0);
    }

    private void OnEnable()
    {
        GameModel.OnGetDamage += SetBlood;
    }

    private void OnDisable()
    {
        GameModel.OnGetDamage -= SetBlood;
    }

    // Update is called once per frame
    void Update()
    {
        if (_bloodImage.color.a > 0)
        {
            // Alpha drops by the elapsed seconds, so a flash set to alpha 1 has faded out after
            // about one second.
            _bloodImage.color = new Color(_bloodImage.color.r, _bloodImage.color.g, _bloodImage.color.b, _bloodImage.color.a - Time.deltaTime);
        }
    }

    public void SetBlood()
    {
        		Debug.Log(" SetBlood GameModel.WaterLevel = " +  GameModel.WaterLevel);
		if ( GameModel.WaterLevel)
        {
            _bloodImage.color = new Color(_colorWater.r, _colorWater.g, _colorWater.b, 1);

        }
        else
        {
            _bloodImage.color = new Color(_colorRed.r, _colorRed.g, _colorRed.b, 1);
        }
    }
}
