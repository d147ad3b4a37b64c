/*
 * Draws a non-negative integer with one sprite per child named Digit0, Digit1 and so on, where
 * Digit0 holds the least significant digit. SetNumber enables the first MaxDigitCount children,
 * blanks every child to "scoreboard_0" or "scoreboard_none" depending on PadZeroes, and then
 * writes each digit from right to left as a "scoreboard_" sprite.
 */
using UnityEngine;

public class UIScoreboardLabel : MonoBehaviour
{
    public int Number;
    public int MaxDigitCount = 6;
    public bool PadZeroes;
    
    // Use this for initialization
    void Start()
    {
        ActivateDigits();
        SetNumber(Number);
    }

    public void SetNumber(int number)
    {
        this.Number = number;
        ActivateDigits();
        ClearDigits();
        string digits = number.ToString();
        for(uint i = 0; i < digits.Length; ++i)
        {
            // Reads digits from the right. For 305, Digit0 gets "5", Digit1 gets "0" and Digit2
            // gets "3".
            string digit = digits.Substring(digits.Length - 1 - (int)i, 1);
            SetDigit(i, digit);
        }
    }

    private void ActivateDigits()
    {
        for(uint i = 0; i < this.transform.childCount; ++i)
        {
            GameObject digitObj = GetDigitObject(i);
            if(digitObj != null)
            {
                // Children at index MaxDigitCount and above are deactivated, so longer numbers
                // lose their leading digits on screen.
                bool active = (i < this.MaxDigitCount);
                digitObj.SetActive(active);
            }
        }
    }

    private void ClearDigits()
    {
        for(uint i = 0; i < this.transform.childCount; ++i)
        {
            if(this.PadZeroes)
            {
                SetDigit(i, "0");
            }
            else
            {
                SetDigit(i, "none");
            }
        }
    }

    private void SetDigit(uint index, string digit)
    {
        UISprite digitSprite = GetDigitSprite(index);
        if(digitSprite != null)
        {
            digitSprite.spriteName = "scoreboard_" + digit;
        }
    }

    private GameObject GetDigitObject(uint index)
    {
        // Children are found by name, so a child not named Digit plus its index is never touched.
        Transform digitXform = this.transform.FindChild("Digit" + index);
        if(digitXform != null)
        {
            return digitXform.gameObject;
        }

        return null;
    }

    private UISprite GetDigitSprite(uint index)
    {
        GameObject digitObj = GetDigitObject(index);
        if(digitObj != null)
        {
            return digitObj.GetComponent<UISprite>();
        }

        return null;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
