/*
 * Wraps a bool that mirrors the active state of the toggle object, and reading it re-applies that
 * state.
 */
using UnityEngine;

public class BToggle : MonoBehaviour
{
    private bool _isOn;
    public GameObject toggle;

    public bool isOn
    {
        get
        {
            toggle.SetActive(_isOn);
            return _isOn;
        }
        set
        {
            _isOn = value;
            toggle.SetActive(_isOn);
        }
    }
}
