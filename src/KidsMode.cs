using UnityEngine;

public class KidsMode : MonoBehaviour
{
    /// <summary>
    /// Turns its own GameObject off as soon as it wakes, so it stays hidden unless it is enabled
    /// again.
    /// </summary>
    void Awake()
    {
        gameObject.SetActive(false);
    }
}
