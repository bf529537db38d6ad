/*
 * Spawns one fireworks prefab once the level's star count reaches _starsToCheck and at least
 * _delay seconds have been counted in Update. _isLoaded keeps it from firing again.
 */
using UnityEngine;

public class ParticlesManager : MonoBehaviour
{
    #region public variables
    public Camera m_userCamera;
    public Camera m_topCamera;
    #endregion

    #region private variables
    bool _isLoaded = false;
    #endregion


    public float _delay;
    float _loadTime = 0;
    public int _starsToCheck;
    LevelManager _levelManager;

    public GameObject _fireworks;

    void Start()
    {
        m_userCamera = GameObject.Find("userCamera").GetComponent<Camera>();
        m_topCamera = GameObject.Find("topCamera").GetComponent<Camera>();
        _levelManager = GameObject.Find("LevelManager").GetComponent<LevelManager>();
    }

    void Update()
    {
        _loadTime += Time.deltaTime;

        if ((_levelManager._getStars >= _starsToCheck) && (!_isLoaded) && (_loadTime >= _delay))
        {
            // Reads this object's x and y as screen fractions; for example, x 0.5 on a 1024-wide
            // screen gives 512. The point is converted through the top camera when it is enabled,
            // otherwise through the user camera.
            Vector3 pos = new Vector3(this.transform.position.x * Screen.width, this.transform.position.y * Screen.height, 0);
            Vector3 worldPos;

            if (m_topCamera.enabled)
            {
                worldPos = m_topCamera.ScreenToWorldPoint(pos);
            }
            else
            {
                worldPos = m_userCamera.ScreenToWorldPoint(pos);
            }

            Instantiate(_fireworks, worldPos, _fireworks.transform.rotation);

            _isLoaded = true;
        }
    }


}
