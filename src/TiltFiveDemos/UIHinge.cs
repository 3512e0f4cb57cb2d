using UnityEngine;

namespace TiltFiveDemos
{
/// <summary>
/// Holds the positions the UI may hinge to and keeps currentClosestPosition at the one nearest the
/// viewer (the main camera unless set).
/// </summary>
public class UIHinge : MonoBehaviour
{
    public static UIHinge Instance;

    public Transform[] positions;
    public Transform viewer;
    public Transform currentClosestPosition;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    void Update()
    {
        if (viewer == null && Camera.main != null)
        {
            viewer = Camera.main.transform;
        }
        if (viewer == null)
        {
            return;
        }

        float best = float.MaxValue;
        foreach (Transform position in positions)
        {
            float distance = (position.position - viewer.position).sqrMagnitude;
            if (distance < best)
            {
                best = distance;
                currentClosestPosition = position;
            }
        }
    }
}
}
