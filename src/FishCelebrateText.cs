/*
 * Shows a short pop-up text. The object starts hidden. Celebrate1 sets the text, grows the mover
 * from zero to full size while moving it to the offset over 0.35 seconds, and at 1.25 seconds
 * starts Cleanup. Cleanup shrinks the mover to zero over 0.2 seconds and then hides the object.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class FishCelebrateText : MonoBehaviour
{
    [SerializeField] private Transform m_mover;
    [SerializeField] private TextMesh m_textMesh;
    [SerializeField] private Vector3 CelebrateOffset = new Vector3(0, 0, 1);
    private Sequence m_celeb;
    private Tween m_hide;

    private void Awake()
    {
        gameObject.SetActive(false);
    }

    public void Celebrate1(string _text)
    {
        // Both running tweens are killed first. Otherwise an earlier hide's completion could
        // deactivate the new celebration partway through.
        if (m_celeb != null && m_celeb.IsActive()) m_celeb.Kill();
        if (m_hide != null && m_hide.IsActive()) m_hide.Kill();
        m_textMesh.text = _text;
        gameObject.SetActive(true);
        // The mover is reset so each celebration starts from zero size at the origin.
        m_mover.localPosition = Vector3.zero;
        m_mover.localScale = Vector3.zero;

        Sequence celeb = DOTween.Sequence();
        celeb.Insert(0f, m_mover.DOScale(Vector3.one, 0.35f));
        celeb.Insert(0f, m_mover.DOLocalMove(CelebrateOffset, 0.35f));
        celeb.InsertCallback(1.25f, this.Cleanup);
        celeb.Play();
        m_celeb = celeb;
    }

    private void Cleanup()
    {
        m_hide = m_mover.DOScale(Vector3.zero, 0.2f).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }
}//end of FishCelebrateText
