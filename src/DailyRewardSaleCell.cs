/*
 * Marker component for the sale reward view; it holds no behaviour.
 */
using UnityEngine;

public class DailyRewardSaleCell : MonoBehaviour
{
}
