/*
 * Horizontal slider built from GUITextures that stores a 0–1 value in PlayerPrefs under _key. The
 * tab's X position uses the same screen-width units as mouse X divided by Screen.width, and it is
 * kept between _tabMinimumPosition and _tabMaximumPosition. SetSenstivity maps the stored value
 * onto that range, and StoreSenstivity maps it back. While dragging, the tab follows the mouse;
 * otherwise it is redrawn from the pref every frame.
 */
using UnityEngine;

public class SliderManager : MonoBehaviour {

	// reference pointers.
	public GUITexture _sliderBG;
	public GUITexture _sliderTab;
	public GUITexture _filledBar;	

	// attributes.
	public bool _enableFilling;	
	public float _tabMinimumPosition;
	public float _tabMaximumPosition;
	public float _minimumValue;
	public float _maximumValue;
    public string _key;


	// gui rect's are locals.
	private float m_width;
	private Rect m_filledRect;
	
	void Start(){
        // On the first run only, this seeds the value with 0.78 and sets the Load_xTime flag so
        // later starts keep what was stored.
        if (PlayerPrefs.GetInt("Load_xTime") == 0)
        {
            PlayerPrefs.SetFloat(_key, 0.78f);
            PlayerPrefs.SetInt("Load_xTime", 1);
        }
        SetSenstivity(0, 1, _tabMinimumPosition, _tabMaximumPosition, PlayerPrefs.GetFloat(_key));
	}
	
	void Update () {
        _sliderTab.transform.position = new Vector3(Mathf.Clamp(_sliderTab.transform.position.x, _tabMinimumPosition, _tabMaximumPosition), _sliderTab.transform.position.y, _sliderTab.transform.position.z);

        // A drag starts only when the press lands on the background texture.
        if (_enableFilling == false && Input.GetMouseButtonDown (0)){
            if (_sliderBG.HitTest(Input.mousePosition))
            {
                _enableFilling = true;
            }
		}
        if(Input.GetMouseButtonUp(0))
        {
            _enableFilling = false;
            // Immediately overwritten by StoreSenstivity with the normalized value. Example: with
            // a range of 0.2–0.6 and the tab at 0.512, it stores (0.512 − 0.2) / 0.4 = 0.78. The
            // two limits must differ.
            PlayerPrefs.SetFloat(_key, _sliderTab.transform.position.x);
            StoreSenstivity(_tabMinimumPosition, _tabMaximumPosition, 0, 1, _sliderTab.transform.position.x);
        }

        if (_enableFilling == true) {
            SetWidth (Input.mousePosition.x / Screen.width);
		}
        else
        {
            SetSenstivity(0, 1, _tabMinimumPosition, _tabMaximumPosition, PlayerPrefs.GetFloat(_key));
        }
                
	}
	private void SetWidth(float _tabXpos){
		
        _sliderTab.transform.position = new Vector3(_tabXpos, _sliderTab.transform.position.y, _sliderTab.transform.position.z);
         
        if (_sliderTab.transform.position.x < _tabMinimumPosition)
        {
            _sliderTab.transform.position = new Vector3(_tabMinimumPosition, _sliderTab.transform.position.y, _sliderTab.transform.position.z);
        }
        if (_sliderTab.transform.position.x > _tabMaximumPosition)
        {
            _sliderTab.transform.position = new Vector3(_tabMaximumPosition, _sliderTab.transform.position.y, _sliderTab.transform.position.z);
        }
         

		// Filled bar width in pixels: with the tab at 0.512, a minimum of 0.2 and a 1000 px wide
		// screen, it is 312.
		m_width = (_sliderTab.transform.position.x - _tabMinimumPosition) * Screen.width;
		m_filledRect = _filledBar.pixelInset;
        _filledBar.pixelInset = new Rect(m_filledRect.x, m_filledRect.y, m_width, m_filledRect.height);
	}

    private void SetSenstivity(float x1, float x2, float y1, float y2, float _currentX)
    {
        float m1 = (y2 - y1) / (x2 - x1);
        float dx = _currentX - x1;
        // Linear map from x1..x2 onto y1..y2: 0.78 on 0..1 with limits 0.2..0.6 gives 0.512.
        float value = m1 * dx + y1;
         
        SetWidth(value);
    }
    private void StoreSenstivity(float x1, float x2, float y1, float y2, float _currentX)
    {
        float m1 = (y2 - y1) / (x2 - x1);
        float dx = _currentX - x1;
        float value = m1 * dx + y1;

        PlayerPrefs.SetFloat(_key, value);
    }
}
