/*
 * Shows a string across child Digit components, right-aligned: the last character goes to the
 * first Digit found, the one before it to the second, and so on. Start collects the Digits in the
 * order GetComponentsInChildren returns them, and Update redraws the current text every frame, so
 * callers only set text and color.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Framework
{
    public class Digits : MonoBehaviour
    {
        [Tooltip("Color of the text.")]
        [SerializeField] private Color m_color = Color.white;

        [Tooltip("Ignore special characters ('.'/':') in text.")]
        [SerializeField] private bool m_ignoreSpecialCharacters = true;

        private List<Digit> m_digits = new List<Digit>();

        public string text { get; set; }

        public Color color
        {
            get { return m_color; }
            set { m_color = value; }

        }

        //-------------------------------------------------
        void Start()
        {
            var digits = GetComponentsInChildren<Digit>();
            for (int i = 0; i < digits.Length; i++)
            {
                m_digits.Add(digits[i]);
            }

            // Starting from an empty string makes the first Update zero every digit.
            text = "";
        }

        // Update is called once per frame
        void Update()
        {
            Display(text);
        }

        //--------------------------------------------------
        private void Display(string digitText)
        {
            // With the flag set, "12:5.0" becomes "1250", so those characters take no position of
            // their own.
            if (m_ignoreSpecialCharacters)
            {
                digitText = digitText.Replace(".", "");
                digitText = digitText.Replace(":", "");
            }

            // Resets every digit from index Length-1 upward to 0. Positions below that, and
            // Length-1 itself, are then overwritten by the loop below, so a shorter text leaves
            // zeros rather than stale digits; empty text zeros them all.
            for (int j = Mathf.Max(digitText.Length - 1, 0); j < m_digits.Count; j++)
            {
                m_digits[j].Display(0);
            }

            // Decode into digits
            for (int i = digitText.Length - 1; i >= 0; i--)
            {
                // Walks from the last character, so for "125" the 5 lands on index 0, the 2 on
                // index 1 and the 1 on index 2.
                var text = digitText[i].ToString();
                // Get index
                var index = digitText.Length - 1 - i;
                // Characters past the number of Digits are dropped, which cuts off the leftmost
                // ones.
                if (index < m_digits.Count)
                {
                    // Attempt to parse into a digit number.
                    int digit;
                    if (int.TryParse(text, out digit))
                    {
                        // Its a digit
                        m_digits[index].Display(digit);
                    }
                    else if (text == ".")
                    {
                        // Its a special character
                        m_digits[index].Display("Period");
                    }
                    else if (text == ":")
                    {
                        // Its a special character
                        m_digits[index].Display("Colon");
                    }

                    // Only positions that received a character are recoloured; the others keep
                    // whatever color they had.
                    m_digits[index].color = this.color;
                }
            }


        }
    }
}
