/*
 * Briefly flashes this object's material when the ball hits it, as called from
 * BallController.FlashCollider.
 */
using DG.Tweening;
using UnityEngine;

namespace Uno.Golf
{
    public class ColorFlasher : MonoBehaviour
    {
        public void HitFlash()
        {
            Renderer rend = GetComponent<Renderer>();
            if (rend!= null)
            {
                Sequence flash = DOTween.Sequence();
                // "_Flash" rises to 1 over 0.1 s, then falls back to 0 over 0.25 s, so one flash
                // lasts 0.35 s.
                flash.Insert(0.0f, rend.material.DOFloat(1.0f, "_Flash", 0.1f));
                flash.Insert(0.1f, rend.material.DOFloat(0.0f, "_Flash", 0.25f));
                flash.Play();
            }
        }



    }

}
