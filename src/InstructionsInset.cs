/*
 * Flips through instruction pages placed back to back, keeping only the page being left and the
 * page being shown active. Pages alternate between a front pose and a back pose turned the other
 * way. TogglePage moves the index with wrap-around, and when the two pages share a pose it turns
 * the next page to the side opposite the current one.
 */
using UnityEngine;
using DG.Tweening;

public class InstructionsInset : MonoBehaviour
{
    public GameObject[] pages;

    public int index;

    private Quaternion frontRotation = Quaternion.Euler(0, 0, 0);
    private Quaternion backRotation = Quaternion.Euler(0, 180, 0);

    private Vector3 frontPosition = new Vector3(0, 0.0f, -0.1f);
    private Vector3 backPosition = new Vector3(0, 0.0f, 0.1f);

    private Transform currentT;
    private Transform nextT;

    [ContextMenu("SortPages")]
    public void SortPages(int offset)
    {
        for (int i = 0; i < pages.Length; i++)
        {
            Transform t = pages[i].transform;
            if ((i + offset) % 2 == 0)
            {
                t.localRotation = frontRotation;
                t.localPosition = frontPosition;
            }
            else
            {
                t.localRotation = backRotation;
                t.localPosition = backPosition;
            }
        }
    }

    private void Start()
    {
        SortPages(0);

        index = 0;
        pages[index].SetActive(true);
        // Needs at least two pages; the second one starts active on the back side, behind the
        // first.
        pages[index + 1].SetActive(true);
    }

    public void TogglePage(int dir)
    {
        int last_i = index;

        index += dir;

        // A negative index jumps to the last page and an overflow wraps by modulo: with three
        // pages, index 2 plus 1 gives 0, and index 0 minus 1 gives 2.
        if (index < 0)
        {
            index = pages.Length - 1;
        }
        else if (index >= pages.Length)
        {
            index %= pages.Length;
        }

        currentT = pages[last_i].transform;
        nextT = pages[index].transform;

        if (currentT.localRotation == nextT.localRotation)
        {
            if (currentT.localRotation == frontRotation)
            {
                nextT.localRotation = backRotation;
                nextT.localPosition = backPosition;
            }
            else
            {
                nextT.localRotation = frontRotation;
                nextT.localPosition = frontPosition;
            }
        }

        Debug.Log(" lI " + last_i + " i " + index);

        for (int i = 0; i < pages.Length; i++)
        {
            if (i == index || i == last_i)
            {
                pages[i].SetActive(true);
            }
            else
            {
                pages[i].SetActive(false);
            }
        }
    }

}
