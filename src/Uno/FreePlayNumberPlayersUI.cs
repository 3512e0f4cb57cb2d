/*
 * Declares an empty MonoBehaviour with no fields or behaviour.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Uno
{
    public class FreePlayNumberPlayersUI : MonoBehaviour
    {
    }
}
